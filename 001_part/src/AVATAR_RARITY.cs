/// <summary>
/// Numbers fifteen members 0 to 14 by position; each _Lvup member sits 7 above its _base member,
/// for example f_Hp_base is 1 and f_Hp_Lvup is 8.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum AVATAR_RARITY
{
	i_Id,
	f_Hp_base,
	f_Attack_base,
	f_Defence_base,
	f_Agility_base,
	f_RecoverTp_base,
	f_RecoverTpEndBattle_base,
	f_RecoverHpEndBattle_base,
	f_Hp_Lvup,
	f_Attack_Lvup,
	f_Defence_Lvup,
	f_Agility_Lvup,
	f_RecoverTp_Lvup,
	f_RecoverTpEndBattle_Lvup,
	f_RecoverHpEndBattle_Lvup,
}
