/// <summary>
/// Numbers sixteen members 0 to 15 by position, with the same first six members as ITEM_CONSUMABLE.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum ITEM_FARM
{
	i_Id,
	l_Name,
	l_Tooltip,
	s_Icon,
	i_Default,
	i_MaxStack,
	i_ItemType,
	i_Grade,
	i_TrainingTime,
	i_RewardId,
	i_Level,
	i_Cost,
	i_SellPrice,
	i_TimeType,
	i_Period,
	ia_Acquire,
}
