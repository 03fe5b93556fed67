/// <summary>
/// Numbers seven members 0 to 6 by position, from i_Id to l_BodyText.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum CHALLENGE_GATE
{
	i_Id,
	i_Type,
	i_Value,
	i_TargetCount,
	f_Prob,
	l_TitleText,
	l_BodyText,
}
