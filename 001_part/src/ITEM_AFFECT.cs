[System.Reflection.Obfuscation(Exclude = true)]
public enum ITEM_AFFECT
{
	/// <summary>
	/// s_StayEffect through s_Shader_Loop are columns 15 to 19 and must stay in this order.
	/// </summary>
	i_Id,
	l_Name,
	s_Tooltip,
	s_Icon,
	i_AffectType,
	s_Key,
	f_Value,
	i_ValueType,
	i_OpType,
	ia_With,
	s_EventType,
	i_Retainable,
	s_ValueKey,
	s_TextType,
	s_TurnTextType,
	s_StayEffect,		//엔도시뎅 효과추가
	s_AttachType,
	s_OffEffect, //엔도시뎅 효과 off시 발동되는
	s_Shader_Start, //엔도시뎅 bg에쉐이더 입히기
	s_Shader_Loop, //엔도시뎅 bg에쉐이더 입히기
}
