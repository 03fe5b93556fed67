/// <summary>
/// Numbers five members 0 to 4 by position; the blank line before i_VipInfoDisplay leaves it at 4.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum CASH_SHOP_INFO
{
	i_Id,
	l_Name,
	l_Description,
	i_DisplayOrder,

	i_VipInfoDisplay,
}
