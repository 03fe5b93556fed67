/// <summary>
/// Numbers six members 0 to 5 by position, from i_Id to i_Order.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum ELEMENTAL
{
	i_Id,
	l_Name,
	l_Tooltip,
	s_Icon,
	s_AwakeningColumn,
	i_Order,
}
