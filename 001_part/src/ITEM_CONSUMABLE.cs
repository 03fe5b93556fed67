/// <summary>
/// Numbers six members 0 to 5, with the same names in the same order as ITEM_JEWEL.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum ITEM_CONSUMABLE
{
	i_Id,
	l_Name,
	l_Tooltip,
	s_Icon,
	i_Default,
	i_MaxStack,
}
