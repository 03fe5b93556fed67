/// <summary>
/// Numbers ten members 0 to 9 by position, from i_Id to s_Prefab.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum HOT_TIME_SCHEDULE
{
	i_Id,
	i_EventType,
	sa_CountryCode,
	s_BaseDay,
	s_BaseTime,
	i_RestType,
	i_RunHour,
	s_EventData,
	l_Description,
	s_Prefab,
}
