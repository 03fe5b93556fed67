/// <summary>
/// Numbers three members 0 to 2 by position: i_Id, i_value and i_SumValue.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum GUILD_RAID_RANKREWARD
{
	i_Id,
	i_value,
    i_SumValue
}
