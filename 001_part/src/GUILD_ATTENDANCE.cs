/// <summary>
/// Numbers six members 0 to 5 by position, from i_Id to i_RewardId.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum GUILD_ATTENDANCE
{
	i_Id,
	i_Type,
	i_Count,
	s_BoxIcon,
	l_BoxName,
	i_RewardId,
}
