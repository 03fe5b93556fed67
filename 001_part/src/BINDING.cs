/// <summary>
/// Numbers two members by position: i_Id is 0 and s_Name is 1.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum BINDING
{
	i_Id,
	s_Name,
}
