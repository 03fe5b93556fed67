/// <summary>
/// Numbers twenty-seven members 0 to 26 by position, with i_Id, l_Name, l_Tooltip and s_Icon at 0
/// to 3, as in ITEM_NONE.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum ITEM_CHALLENGE
{
	i_Id,
	l_Name,
	l_Tooltip,
	s_Icon,
	i_TypeTechDJ,
	i_CostRevAvatar,
	i_TroopsId,
	i_Season,
	f_Bonus,
	f_ClosePenalty,
	i_TeamCostMax,
	i_RoyaltyMin,
	i_Awakening,
	i_Personality,
	i_PetCostMax,
	i_elemental,
	i_ActiveSkill,
	i_PassiveSkill,
	i_turn,
	i_RewardIndex,
	i_FIrstClearRewardIndex,
	ia_Grade,
	l_TitleText,
	l_BodyText,
	l_ReviewTxt,
    /// <summary>
    /// The recommend pair ends the list at 25 and 26; the blank line after them adds no member.
    /// </summary>
    ia_recommend_power,           //  권장전투력
    ia_recommend_elemental,             //	추천속성

}
