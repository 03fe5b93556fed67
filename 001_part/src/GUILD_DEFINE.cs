/// <summary>
/// Declares GUILD_DEFINE, whose i_Id and i_Value are 0 and 1 by position, and GuildDefine, a set of
/// guild numbers. Every GuildDefine member has an explicit value, and several of those values
/// repeat.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum GUILD_DEFINE
{
	i_Id,
	i_Value
}

[System.Reflection.Obfuscation(Exclude = true)]
public enum GuildDefine
{
	/// <summary>
	/// Values repeat. For example, MasterCount, WaitingTime, DailyRaidMakeCount, Featured1,
	/// BorrowPetBasicCount, BorrowPetA and BorrowPetMinTime are all 1, so they compare equal, and
	/// turning 1 back into a name may give any of them. WatingTime is computed at compile time as
	/// 3*24*60 = 4320, and NewGuildTime as 24 * 7 = 168. WatingTime and WaitingTime are separate
	/// members.
	/// </summary>
	None						= 0
	,BuildingCost				= 50000
	,MasterCount				= 1
	,VIPCount					= 5
	,MaxMember					= 50
	,ChageName					= 2000
	,MinLevel					= 20
	,BoardCount					= 5
	
	,BasicSymbol				= 3990001
	,BasicSkin					= 3995001
	
	,ReJoinSameGuildTime		= 10080
	,ReJoinAnotherGuildTime		= 1440
	,WaitingTime				= 1
	
	,DailyMaxPoint				= 30000
	,DailyRaidMakeCount			= 1
	,DailyRaidTryCount			= 2
	,RaidMaxTurn				= 15
	,RaidMaxTimeSever			= 8
	,WaitingMemberMax			= 10

	,RaidTime					= 72
	,RaidMailTime				= 96
	,GetBlackPearl				= 10000
	,RaidMaxTimeClient			= 7

	// featured
	,Featured1					= 1
	,Featured2					= 5
	,Featured3					= 10
	,Featured4					= 50
	,Featured5					= 100

	// BorrowPet
	,BorrowPetBasicCount		= 1
	,BorrowPetA					= 1
	,BorrowPetB					= 30
	,BorrowPetC					= 300
	,BorrowPetD					= 500
	,BorrowPetE					= 1000
	,BorrowPetMaxTime			= 28
	,BorrowPetMaxReward			= 10
	
	,RaidTypeCount				= 3

	,MaxRaid					= 3
	,WatingTime					= 3*24*60
	,BorrowPetMinTime			= 1
	,GPMax						= 500000
	
	,PointLogCount				= 30
	,RankingRewardReriod		= 7
	,BoxRewardCount				= 100

	,NameMax					= 12
	,IndroductionMax			= 80
	,BoardNoticeMax				= 80
	,MessageMax					= 80

	,Mail_Max					= 3

	,NewGuildTime				= 24 * 7 
	,GuildInfoAutoClose			= 3
	,GuildChatMax				= 50
}
