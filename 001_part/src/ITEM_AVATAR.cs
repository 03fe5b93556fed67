/// <summary>
/// Numbers seventy-three avatar members 0 to 72 in declaration order. Ids and skills come first,
/// then stat roles, rates and resistances, then prefab, collider, scale and shadow settings, then
/// costs, unlock and skill entries.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum ITEM_AVATAR
{
	i_Id,
	l_Name,
	s_Tooltip,
	s_Icon,
	i_ElementalId,	// 속성
	i_SubElementalId,
	i_PVE_Skill,
	ia_Skill,
	i_DeathTp,
	i_RarityId,
	f_Hp_Role,
	f_Attack_Role,
	f_Defence_Role,
	f_Agility_Role,		//민첩
	f_AccuracyRate,
	f_AvoidRate,
	f_CriticalRate,
	f_CriticalDamageRate,
	f_ResistCriticalDamage,
	f_RecoverTp_Role,
	f_RecoverTpEndBattle_Role,
	f_RecoverHpEndBattle_Role,
	f_ResistStun_Rate,
	f_ResistStone_Rate,
	f_ResistFreeze_Rate,
	f_ResistConfuse_Rate,
	f_ResistSleep_Rate,
	f_ResistDotDamageEarth,
	f_ResistDotDamageWater,
	f_ResistDotDamageFire,
	f_ResistDotDamageWind,
	f_ResistDotDamageVoid,
	s_Prefab,
	f_ColliderCenterY,
	f_ColliderRadius,
	f_ColliderHeight,
	f_Scale,
	f_UIScale,
	f_PetViewScale,
	/// <summary>
	/// The three ride scale axes are consecutive: X, Y and Z are 39, 40 and 41.
	/// </summary>
	f_RideScale_X,
	f_RideScale_Y,
	f_RideScale_Z,
	f_HpbarHeight,
	i_ShadowNo,
	i_RevivalID,
	f_ShadowHeight,
	f_ShadowOffset,
	f_ShadowXSize,
	f_ShadowZSize,
	i_MaxTp,
	s_WeaponPrefab,
	i_CostStone,
	i_CostDiamond,
	s_CostType,
	i_CostID,
	i_CostValue,
	i_VisibleInventory,

	/// <summary>
	/// The blank line above does not break the count, so l_GetDescription_1 continues at 57 after
	/// i_VisibleInventory at 56.
	/// </summary>
	l_GetDescription_1,
	l_GetDescription_2,
	i_OpenTaskId_1,
	i_OpenTaskId_2,
	s_AvatarType,
	i_Decoration,
	f_ExtraPower,
	fa_SkillPower,
	fa_SkillPowerUp,
	s_OpenBT,
	s_SkillSlot,
	i_Intelligence,
	i_BalanceRevision,
	ia_awakeningGroupId,
	i_skillLevelKey,
	i_sortScout
}
