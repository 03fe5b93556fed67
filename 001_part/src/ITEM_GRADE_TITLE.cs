/// <summary>
/// Numbers seven members 0 to 6 by position; the blank line leaves i_Visible at 3, and s_Icon comes
/// last at 6.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum ITEM_GRADE_TITLE
{
	i_Id,
	l_Name,
	l_Tooltip,

	i_Visible,
	i_Grade,
	i_UserTaskId,
	s_Icon,
}
