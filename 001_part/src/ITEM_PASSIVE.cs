/// <summary>
/// Numbers sixteen members 0 to 15 by position; the blank line before i_Id still leaves it at 0.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum ITEM_PASSIVE
{

	i_Id,
	l_Name,
	l_Tooltip,
	s_Icon,
	i_AffectType,
	s_ProcessType,
	i_Count,
	i_TurnCount,
	s_When,
	ia_Condition,
	i_Skill,
	f_Prob,
	f_ProbLvUp,
	s_BuffType,
	i_TargetType,
	s_MixAnimation,
}
