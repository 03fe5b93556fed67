/// <summary>
/// Numbers nine members 0 to 8 by position: the ratios take 1 to 4 and the attacker and defender
/// entries take 5 to 8.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum ELEMENTAL_RELATION
{
	i_Id,
	f_AttackRatio,
	f_AttackRatioMain,
	f_AttackRatioSub,
	f_CaptureRatio,
	i_AttackerMain,
	i_AttackerSub,
	i_DefenderMain,
	i_DefenderSub,
}
