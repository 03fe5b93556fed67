/// <summary>
/// Numbers six members 0 to 5, with the same names in the same order as ITEM_CONSUMABLE.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum ITEM_JEWEL
{
	i_Id,
	l_Name,
	l_Tooltip,
	s_Icon,
	i_Default,
	i_MaxStack,
}
