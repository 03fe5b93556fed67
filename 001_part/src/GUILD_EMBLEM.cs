/// <summary>
/// Numbers eight members 0 to 7 by position, from i_Id to l_ConditionText.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum GUILD_EMBLEM
{
	i_Id,
	l_Name,
	i_Type,
	i_Basic,
	s_Icon,
	i_Cost,
	i_ConditionUTId,
	l_ConditionText,
}
