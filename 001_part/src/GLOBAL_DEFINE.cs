/// <summary>
/// Declares two separate enums. GLOBAL_DEFINE numbers i_Id, f_Value and s_desc 0 to 2 by position.
/// GlobalDefine gives every member an explicit value, grouped loosely by hundreds, from None at 0
/// to Version_Info at 9999. Because they are distinct types, converting a value from one to the
/// other takes an explicit cast, and the order of one never affects the values of the other.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum GLOBAL_DEFINE
{
    i_Id,
    f_Value,
    /// <summary>
    /// s_desc is the last positional member, at 2; a member added below it would become 3 and leave
    /// the others unchanged.
    /// </summary>
    s_desc,
}

/// <summary>
/// Every member carries an explicit value, so declaration order has no effect on any value. The
/// block from Growth_Rank_SS to List_Refresh_Cooltime sits after Version_Info, yet it takes 1816 to
/// 1821, 2000 and 2500, next to Growth_Hp_ConversionRate at 1815 and Chat_Timeout_Time at 2001. No
/// two members share a value, so each number maps back to exactly one name. A member written
/// without a value takes the previous member's value plus one: added at the very end it would be
/// 2501, and added right after Version_Info it would be 10000.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true)]
public enum GlobalDefine
{
	/// <summary>
	/// Members are written with leading commas, so None is the only member line without one, and
	/// each new member goes on its own line starting with a comma. Related settings sit in runs
	/// where the last digit counts up. sellcost_grade1 to sellcost_grade6 are 101 to 106, just
	/// above PriceofPetGrade at 100, so grade 3 is 103. Loyalty_express_1 to Loyalty_express_9 are
	/// 651 to 659. Each farm slot member is 1300, plus a tens digit for its group, plus the slot
	/// number, so OP_Farm_Train_Slot_2 is 1312. Numbers such as 7, 16 to 19, and 4012 and 4013 are
	/// unused.
	/// </summary>
	None							= 0
	,account_maxlvPlus				= 1
	,account_maxlv					= 2					// account_plus
	,WriteLimit						= 3
	,BoardBestLimit					= 4
	,BoardSympathyLimit				= 5
	,BoardEmblemLimit				= 6
	,monsterskill_maxlv				= 8					// skill_plus
	,Monster_maxlv					= 9
	,TeamPower_Elementalfactor		= 10				// teampower_plus
	,InviteMessage_HoldingTime		= 11				// inveatemessage_holdingtime
	,Evolution_ExpBonus				= 12				// exp_evolution
	,Evolution_Bonus				= 13				// bonus_evolution
	,InviteMessage_StackCount		= 14
	,PetLvLimit_AccountBase			= 15
	,Mail_Write_String_Limit		= 20
	
	,PvpPracticeMatchInviteWaitTime = 50
	
	,Chatting_Time					= 51				// chatting_expiretime
	,chatServerChannelRandomCount	= 52				// chatting_servermaker_stringcount
	,chatChannelUserCount			= 53				// chatchannel_joinusercount
	,chatChannelUserCount_ChangeChannel	= 54				// chatchannel_changeusercount
	
	,PriceofPetGrade				= 100
	,sellcost_grade1				= 101
	,sellcost_grade2				= 102
	,sellcost_grade3				= 103				// grade_price_grade
	,sellcost_grade4				= 104				// grade_price_grade
	,sellcost_grade5				= 105				// grade_price_grade
	,sellcost_grade6				= 106				// grade_price_grade
	
	,farm_expedition				= 200				// farm_expedition_stone
	,farm_expedition_tiame_short	= 201				// farm_expedition_time
	,farm_expedition_tiame_medium	= 202
	,farm_expedition_tiame_long		= 203
	
	,Revival_MaxLevel				= 221				// revival_maxlevel
	,Account_MaxLv_Revival			= 222				// revival_exp
	,Revival_BeforeMaxLevel			= 223
	
	,Lab_NPC						= 300				// revival_add_npc
	,Lab_Pet						= 301					// revival_add_pet
	
	// Raid
	,Raid_RewardGroup_HpValue		= 400
	,Raid_Reward_TimeLimit			= 401
	,SharedRaid_TryLimit			= 402
	,Raid_Battle_Timelimit			= 403
	,Raid_BossLv_WeeklyReset		= 404
	,Raid_SupportAsk_Count			= 405
	
	,Cave_Limit_Stage				= 410
	
	,GetPoint_Friends				= 500
	,Start_Friends					= 501				// friend_addman
	,Send_Friends					= 502
	,Accept_Friends					= 503					// friend_man_limit
	,Remove_Friends					= 504
	,SendPoint_Friends				= 505
	,HelpPoint_Friends				= 506
	
	,Loyalty_die					= 600
	,Loyalty_lose					= 601
	,Loyalty_avatarattack			= 602
	,Loyalty_petattack				= 603
	,Loyalty_revival				= 604
	,Loyalty_win					= 605
	,Loyalty_levelup				= 606
	,Loyalty_default				= 607
	,Loyalty_limit					= 608				// loyalty_Max
	,Loyalty_CashPet				= 609
	,Loyalty_express_1				= 651
	,Loyalty_express_2				= 652
	,Loyalty_express_3				= 653
	,Loyalty_express_4				= 654
	,Loyalty_express_5				= 655
	,Loyalty_express_6				= 656
	,Loyalty_express_7				= 657
	,Loyalty_express_8				= 658
	,Loyalty_express_9				= 659
	
	,Pvp_turnlimit					= 700				// pvp_turnlimit
	,Pvp_timelimit					= 701				// pvp_timelimit
	,Pvp_turnover_1					= 702				// pvp_turnover_notice
	,Pvp_turnover_2					= 703				// pvp_turnover_endtime
	,Pvp_BasicKfactor				= 704					// pvp_rank_Kfactor_base
	,Pvp_BatchKfactor				= 705					// pvp_rank_Kfactor_batch
	,Pvp_BatchGameCount				= 706					// pvp_rank_batch_count
	,Pvp_RequireTicket				= 707				// pvp_ticket_reqire
	,Pvp_Try_Reward					= 708				// pvp_lose_reward_max

	//Match
	,Pvp_MatchEloRateMinInit		= 709
	,Pvp_MatchEloRateMaxInit		= 710
	,Pvp_MatchEloRateMinInit_V		= 711				// pvp_match_elorate_min/max
	,Pvp_MatchEloRateMaxInit_V		= 712
	,Pvp_MatchEloRateMinLimit		= 713
	,Pvp_MatchEloRateMaxLimit		= 714				// pvp_match_elorate_limitMin
	,Pvp_MatchEloRateGrowth			= 715				// pvp_match_elorate_percent
	,Pvp_MatchTryTime_MS			= 716
	,Pvp_MatchTryFindUserTime_S		= 717
	,Pvp_MatchTryFindBotTime_S		= 718
	,Pvp_MatchAiWinPointpenalty		= 719
	,Pvp_MatchAiLosePointpenalty	= 720
	,Pvp_AIMatchMessageTryTime		= 721
	
	,Reward_Stoneminimum			= 801				// reward_level_min
	,Reward_Stonemaximum			= 802
	,Reward_Stonesizeminimum		= 803				// reward_level_levelmin
	,Reward_Stonesizemaximum		= 804				// reward_level_levelmax
	,Reward_Dropboxtime				= 805				// reward_itemdrop_time
	,Reward_Itemicontime			= 806				// reward_itemdrop_time_loop
	,Reward_FirstPremiumTenPet		= 807				// reward_premium_firsttime
	
	,Equipment_maxGrade				= 901
	,MiniBoss_Scale					= 1001
	,OP_Daily_Dungeon				= 1100
	,OP_Farm						= 1101
	,OP_Farm_Graze					= 1102
	,OP_Farm_Train					= 1103
	,OP_Farm_Excavation				= 1104
	,OP_Farm_Explorer				= 1105			//OP_Farm_Explorar
	,OP_Farm_Education				= 1106
	,OP_Shinbi_Shop					= 1107
	,OP_Base_Shop					= 1108
	,OP_Guild						= 1109
	,OP_Pvp							= 1110
	,OP_Hundred_Dungeon				= 1111
	,OP_Raid						= 1112
	,OP_Recipe						= 1113
	
	,Hundred_Dungeon_AutoClear		= 1115
	,Species_Count_In_A_Party		= 1200
	,OP_Farm_Graze_Slot_1			= 1301
	,OP_Farm_Graze_Slot_2			= 1302
	,OP_Farm_Graze_Slot_3			= 1303
	,OP_Farm_Graze_Slot_4			= 1304
	,OP_Farm_Graze_Slot_5			= 1305
	,OP_Farm_Graze_Slot_6			= 1306
	,OP_Farm_Train_Slot_1			= 1311
	,OP_Farm_Train_Slot_2			= 1312
	,OP_Farm_Train_Slot_3			= 1313
	,OP_Farm_Excavation_Slot_1		= 1321
	,OP_Farm_Excavation_Slot_2		= 1322
	,OP_Farm_Excavation_Slot_3		= 1323
	,OP_Farm_Explorer_Slot_1		= 1331
	,OP_Farm_Explorer_Slot_2		= 1332
	,OP_Farm_Explorer_Slot_3		= 1333
	,OP_Farm_Education_Slot_1		= 1341
	,OP_Farm_Education_Slot_2		= 1342
	,NickNameChangePrice			= 1400
	,NickNameLengthMin				= 1401
	,NickNameLengthMax				= 1402
	
	,RidingVar						= 1500
	,RidingVarSame					= 1501
	,RidingVarSub					= 1502
	,RidingVarSubSame				= 1503
	
	,CombackDay						= 1600
	
	,Friend_CoolTime				= 1700
	,SweepCount						= 1800
	,Growth_Graph_Center			= 1810
	,Growth_Graph_Hp				= 1811
	,Growth_Graph_Attack			= 1812
	,Growth_Graph_Defense			= 1813
	,Growth_Graph_Agility			= 1814
	,Growth_Hp_ConversionRate		= 1815
	
	,Farewell_Get_SoulStone			= 1900
	,Farewell_Get_AwakeningStone	= 1901
	,Farewell_Get_Potion			= 1902
	
	,Chat_Timeout_Time				= 2001
	,PVP_Timeout_Time				= 2002
	,PVE_Timeout_Time				= 2003
	,PVE_Chatting_Display_Time		= 2004
	,PVE_JoinReserve_Time			= 2005
	
	,Revival_Possible_Level			= 2100
	,Chatting_Rest_Second			= 2200
	
	,PVP_Successive_Weight			= 2300
	
	,Pvp_Enemy_Timelimit			= 3000				//pvp_timeout
	,Pvp_MyTurn_Timelimit			= 3001				//pvp_timeover
	,Revival_BonusStats				= 3002
	,Revival_BonusStats_Hp			= 3003
	
	,Board_Ranking_MinCount			= 4000
	
	// 튜토리얼 펫 ID//
	,Pet_ID_Tutorial_Evolution				= 4011
	,Growth_Increase_Ratio_Tutorial_Evolution	= 4014
	,Pet_Item_Potion_ID_Tutorial_Evolution		= 4015
	,Pet_Item_Potion_Count_Tutorial_Evolution	= 4016
	,Pet_Growth_Exp_Tutorial_Evolution			= 4017

	,Equipment_ID_Tutorial_Equipment				= 4021
	,Equipment_Grade_Tutorial_Equipment			= 4022
	,Equipment_Sub_Option_Tutorial_Equipment		= 4023

	,Pet_ID_Tutorial_Summon_Pet				= 4031
	
	,Pet_ID_Tutorial_Combine					= 4041
	
	,Capture_Prob_Range_Color_Red				= 6001
	,Capture_Prob_Range_Color_White			= 6002
	,Capture_Prob_Range_Color_Green			= 6003
	
	,Boss_Skill_Notice_Enable_Chapter			= 6010

	// 테스트파트
	,Version_Info					= 9999

// 신규 기능 개선들

	,Growth_Rank_SS					= 1816
	,Growth_Rank_S					= 1817
	,Growth_Rank_AA					= 1818
	,Growth_Rank_A					= 1819
	,Growth_Rank_B					= 1820
	,Growth_Rank_C					= 1821
	,BattleMessage_HoldingTime		= 2000

	,List_Refresh_Cooltime			= 2500
}
