/// <summary>
/// Numbers twelve members 0 to 11 by position; the four upgrade and downgrade entries take 7 to 10.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum ITEM_AWAKENING_STONE
{
	i_Id,
	l_Name,
	l_Tooltip,
	s_Icon,
	i_MaxStack,
	i_Elemental,
	i_Grade,
	i_awakeningStoneUpgradeNeeds,
	i_awakeningStoneUpgradeGold,
	i_awakeningStoneDowngradeGets,
	i_awakeningStoneDowngradeGold,
	ia_Acquire,
}
