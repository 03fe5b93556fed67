/// <summary>
/// Numbers fifteen members 0 to 14 by position; each i_Reward member sits 3 above the i_BasePower
/// member with the same letter, for example C at 7 and 10.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum ITEM_CHAPTERMAP
{
	i_Id,
	l_Name,
	l_Tooltip,
	s_Icon,
	s_TagID,
	i_isShow,
	f_StoneAmount,
	i_BasePower_C,
	i_BasePower_B,
	i_BasePower_A,
	i_Reward_C,
	i_Reward_B,
	i_Reward_A,
	i_Level,
	i_RequestAchiveCount,
}
