/// <summary>
/// Numbers eight members 0 to 7 by position; i_Type at 1 pushes l_Name to 2.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum ITEM_MAIL_PRODUCTS
{
	i_Id,
	i_Type,
	l_Name,
	l_Tooltip,
	s_Icon,
	s_3D_Box,
	i_RewardId,
	s_Prefab,
}
