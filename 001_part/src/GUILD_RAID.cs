/// <summary>
/// Numbers eighteen members 0 to 17 by position; s_recommend_elemental here is 17 and belongs only
/// to this enum.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum GUILD_RAID
{
	i_Id,
	l_Name,
	ia_Day,
	i_OpenRaidId,
	i_OpenRaidStage,
	i_StageType, 
	i_StageCount,
	i_TryCount,
	ia_TroopsId,
	s_RankReward,
	ia_ClearReward,
	i_Cost,
	ia_Skill,
	ia_SkillTurn,
    i_FirstClearEmblem,
    ia_LoseReward,
    ia_recommend_power,
    s_recommend_elemental,
}
