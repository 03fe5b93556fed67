/// <summary>
/// Numbers five members 0 to 4 by position, from i_Id to l_RankText.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum GUILD_RANKING
{
	i_Id,
	i_Rank_Value,
	f_Rank_Percent,
	i_RewardId,
	l_RankText
}
