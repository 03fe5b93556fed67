/// <summary>
/// Numbers fourteen members 0 to 13 by position; the recommend pair and ia_Refresh_Cost end the
/// list at 11 to 13.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum ITEM_LOCALMAP
{
	i_Id,
	l_Name,
	l_Tooltip,
	i_meat,
	i_meatreturn,
	i_Continue,
	s_Addr,
	s_Link,
	s_AchieveJson,
	s_SceneFile,
	i_SweepRewardId,
    ia_recommend_power,              //  권장전투력
    ia_recommend_elemental,             //	추천속성
    ia_Refresh_Cost,
}
