/// <summary>
/// Numbers nine members 0 to 8 by position; the open and unlock entries take 4 to 8.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum ITEM_NAVIGATION
{
	i_Id,
	l_Name,
	l_Tooltip,
	s_Icon,
	i_LockDisplayType,
	i_OpenLevel,
	i_OpenLocalmap,
	i_VipLevel,
	i_GradeTitle,
}
