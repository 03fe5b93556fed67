/// <summary>
/// Numbers ten members 0 to 9 by position; the four i_OptionId_Count members take 5 to 8.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum EQUIPMENT_SET
{
	i_Id,
	l_Name,
	l_OptionDesc,
	i_Type,
	ia_EquipId,
	i_OptionId_Count1,
	i_OptionId_Count2,
	i_OptionId_Count3,
	i_OptionId_Count4,
    l_unit1,
}
