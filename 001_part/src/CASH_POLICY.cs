/// <summary>
/// Numbers four members 0 to 3 by position; i_Value and f_value are separate members.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum CASH_POLICY
{
	i_Id,
	i_Criterion,
	i_Value,
	f_value,
}
