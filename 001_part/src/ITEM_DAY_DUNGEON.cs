/// <summary>
/// Numbers twenty-eight members 0 to 27 by position, ending with the recommend pair at 26 and 27.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum ITEM_DAY_DUNGEON
{
	i_Id,
	l_Name,
	l_Tooltip,
	s_Icon,
	/// <summary>
	/// The weekday counts run Monday to Sunday at 4 to 10, with i_HotWeekCount at 11.
	/// </summary>
	i_MonCount,
	i_TueCount,
	i_WedCount,
	i_ThuCount,
	i_FriCount,
	i_SatCount,
	i_SunCount,
	i_HotWeekCount,
	s_RetryValue,
	i_ContinueValue,
	s_Addr,
	ia_AccountLevel,
	sa_ICon,
	ia_IConSize,
	la_Text,
	/// <summary>
	/// The three wave troop entries take 19, 20 and 21.
	/// </summary>
	ia_TroopsID_Wave1,
	ia_TroopsID_Wave2,
	ia_TroopsID_Wave3,
	s_SceneName,
	l_DayTip,
	l_DayTip_1,
	l_DayTip_2,
    ia_recommend_power,              //  권장전투력
    ia_recommend_elemental,             //	추천속성
}
