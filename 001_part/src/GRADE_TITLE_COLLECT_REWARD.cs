/// <summary>
/// Backs three explicitly valued members with long, since each value is too large for the default
/// int.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum GRADE_TITLE_COLLECT_REWARD : long
{
	i_Id							= 21955048183431168,
	i_CollectCount					= 21955052478398464,
	i_Reward						= 21955056773365760
}
