/// <summary>
/// Numbers fifteen members 0 to 14 by position; the entries from i_Notice to i_Mail take 2 to 14.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum GUILD_RIGHT
{
	i_Id,
	l_Name,
	i_Notice,
	i_Acception,
	i_Ban,
	i_MakeExcecutive,
	i_ChangeEmblem,
	i_ChangeIntroduction,
	i_ChangeName,
	i_DeleteBoard,
	i_MakeRaid,
	i_LevelChange,
	i_GuildOption,
	i_GuildFacility,
	i_Mail
}
