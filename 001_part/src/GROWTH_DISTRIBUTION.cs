/// <summary>
/// Numbers seven members 0 to 6 by position; f_Prob1 to f_Prob5 take 2 to 6.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum GROWTH_DISTRIBUTION
{
	i_Id,
	f_distribution,
	f_Prob1,
	f_Prob2,
	f_Prob3,
	f_Prob4,
	f_Prob5,
}
