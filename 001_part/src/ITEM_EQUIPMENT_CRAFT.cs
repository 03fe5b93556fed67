/// <summary>
/// Numbers sixteen members 0 to 15 by position; the four material groups take two members each, at
/// 7 to 14. The spaces before the commas do not affect the values.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum ITEM_EQUIPMENT_CRAFT
{
	i_Id,
	i_Type ,
	i_SetId ,
	i_Slot ,
	l_SlotName ,
	l_EquipName ,
	ia_ResultEquipId ,
	ia_Material1_EquipId ,
	i_Material1_Enchant ,
	i_Material2_EquipId ,
	i_Material2_Enchant ,
	i_Material3_Grade ,
	i_Material3_Enchant ,
	i_Material4_ConsumableId ,
	i_Material4_ConsumableCount,
	ia_Acquire,
}
