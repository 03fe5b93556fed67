/// <summary>
/// Numbers four members 0 to 3 by position; the last member, i_Point, is 3.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum GUILD_POINT
{
	i_Id,
	l_Name,
	l_Tip,
	i_Point
}
