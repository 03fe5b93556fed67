/// <summary>
/// Numbers thirteen members 0 to 12 by position; f_Value and f_Value2 take 9 and 10.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum GUILD_FACILITY
{
	i_Id,
	i_FacilityGroup,
	i_BaseLevel,
	i_Level,
	s_Icon,
	l_Name,
	l_Desc_List,
	l_Desc_Tooltip,
	l_Desc,
	f_Value,
	f_Value2,
	i_Cost,
	i_SkillId,
}
