/// <summary>
/// Numbers seven members 0 to 6 by position, from i_Id to i_PMHour.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum COMMON_SCHEDULE
{
	i_Id,
	s_BaseDay,
	s_BaseTime,
	i_PersonalType,
	i_RestType,
	i_RunHour,
	i_PMHour,
}
