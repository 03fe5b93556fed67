/// <summary>
/// Numbers four members 0 to 3: i_Id, l_Name, l_Tooltip and s_Icon.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum ITEM_NONE
{
	i_Id,
	l_Name,
	l_Tooltip,
	s_Icon,
}
