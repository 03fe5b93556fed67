/// <summary>
/// Numbers five members 0 to 4 by position, from i_Id to s_ProcessType.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum CONDITION
{
	i_Id,
	s_Accessor,
	s_Operator,
	s_Param,
	s_ProcessType,
}
