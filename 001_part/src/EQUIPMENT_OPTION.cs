/// <summary>
/// Numbers seven members 0 to 6 by position, ending with i_skillId at 5 and f_Value at 6.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum EQUIPMENT_OPTION
{
	i_Id,
	l_Name,
	l_Tooltip,
	i_Category,
	i_OptionType,
	i_skillId,
	f_Value,
}
