/// <summary>
/// Numbers thirty-three members 0 to 32 by position, running from naming and slot entries through
/// enchant, option and upgrade settings.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum ITEM_EQUIPMENT
{
	i_Id,
	l_Name,
	l_Tooltip,
	s_Icon,
	s_SlotDetail,
	s_PrefabRef,
	s_Material,
	i_type,
	i_Grade,
	i_Slot,
	i_RequireLvLimit,
	i_ResellCost,
	i_TalkeoffCost,
	i_SetId,
	ia_LimitedType,
	i_MainAbilityType,
	ia_MainAbilityBase,
	i_MainAbilityEnchant,
	i_EnchantBaseCost,
	i_EnchantMaterialCost,
	i_ExpNeeds,
	i_ExpSupply,
	i_EnchantMax,
	i_MainOptionId,
	ia_SubOptionCategory,
	i_SubOptionCount,
	i_UpgradeCost,
	i_JewelCost,
	i_UpgradeId,
	i_CoolTime,
	ia_Acquire,
	/// <summary>
	/// The two power entries end the list at 31 and 32, so a member added after them leaves every
	/// earlier value unchanged.
	/// </summary>
	i_EquipPower,           // 장비전투력
	i_EquipPowerUp,             // 장비전투력
}
