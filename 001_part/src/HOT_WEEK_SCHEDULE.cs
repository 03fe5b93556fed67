/// <summary>
/// Numbers ten members 0 to 9, matching HOT_TIME_SCHEDULE position for position except that 2 is
/// sa_RegionCode.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum HOT_WEEK_SCHEDULE
{
	i_Id,
	i_EventType,
	sa_RegionCode,
	s_BaseDay,
	s_BaseTime,
	i_RestType,
	i_RunHour,
	s_EventData,
	l_Description,
	s_Prefab,
}
