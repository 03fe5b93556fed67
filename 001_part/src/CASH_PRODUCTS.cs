/// <summary>
/// Numbers fourteen members 0 to 13 by position, with the four regional prices at 9 to 12.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum CASH_PRODUCTS
{
	i_Id,
	l_Name,
	l_Info,
	s_Icon,
	i_Recommend,
	i_DisplayOrder,
	i_DayCount,
	i_Cash,
	i_AddCash,
	f_PriceKR,
	f_PriceCN,
	f_PriceUS,
	f_PriceJP,
	f_sss,
}
