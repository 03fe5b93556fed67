/// <summary>
/// Numbers five members 0 to 4 by position, from i_Id to ia_With.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum ITEM_DECORATION 
{
	i_Id,
	s_Icon,
	s_BindingType,
	s_Value,
	ia_With,
}
