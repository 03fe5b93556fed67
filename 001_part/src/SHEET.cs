/*
 * Declares enumerations that name data sheets and, for several of them, the columns of a sheet;
 * the file holds no logic. SheetName lists sheet identifiers, and TARGETING, TT_BT, TT_SYSTEM,
 * TT_UI, VIP_EXPLAIN, VIP_LEVEL and VOICELIST_BT each reuse one of those identifiers as a type
 * whose members name that sheet's columns. TT_SERVER and USER_TASK are backed by long, have
 * explicit values and have no matching SheetName member.
 */
using UnityEngine;
using System.Linq.Expressions;

/// <summary>
/// Members get implicit values by position from 0, so ACCOUNT_LEVEL is 0 and TARGETING, the last of
/// 108, is 107; inserting a member shifts the value of every later one.
/// </summary>
public enum SheetName
{
	ACCOUNT_LEVEL,
	ATTENDANCE,
	CASH_POLICY,
	CASH_PRODUCTS,
	CASH_SHOP_INFO,
	CASH_SHOP_PRODUCTS,
	CASH_SHOP_SALES,
	CHALLENGE_GATE,
	COMMON_SCHEDULE,
	COMPOUND_LIST,
	DAILY_QUEST_REWARD,
	GROWTH_DISTRIBUTION,
	GUILD_ATTENDANCE,
	GUILD_DEFINE,
	GUILD_EMBLEM,
	GUILD_FACILITY,
	GUILD_POINT,
	GUILD_RAID,
	GUILD_RAID_RANKREWARD,
	GUILD_RANKING,
	GUILD_RIGHT,
	HOT_TIME_SCHEDULE,
	HOT_WEEK_SCHEDULE,
	INVENTORY_POLICY,
	ITEM_AWAKENING_STONE,
	ITEM_CHALLENGE,
	ITEM_CHAPTERMAP,
	ITEM_CONSUMABLE,
	ITEM_DAY_DUNGEON,
	ITEM_DIALOG_TABLE,
	ITEM_EQUIPMENT_CRAFT,
	ITEM_FARM,
	ITEM_GRADE_TITLE,
	ITEM_JEWEL,
	ITEM_LOCALMAP,
	ITEM_MAIL_PRODUCTS,
	ITEM_NAVIGATION,
	ITEM_NONE,
	ITEM_PET_PIECE,
	ITEM_POINT,
	ITEM_POTION,
	ITEM_STAGE,
	ITEM_TREASURE_BOX,
	LOADING_IMAGE,
	LOADING_TOOLTIP,
	MAIL_FORM,
	MAIL_POLICY,
	NICKNAME,
	NOTICE_POLICY,
	PARTYPVE_DEFINE,
	PARTYPVE_STAGE,
	PET_AWAKENING,
	PET_BOARD,
	PET_BOOK,
	PET_LEVEL,
	PET_RECOMMEND,
	PUSH_POLICY,
	PVP_DAILY,
	PVP_DAILY_REWARD,
	PVP_INSIGNIA,
	PVP_WEEKLY,
	PVP_WEEKLY_REWARD,
	RAID_DAILY,
	RAID_OPEN_PROBABILITY,
	RAID_REP_REWARD,
	RAID_WEEKLY,
	REGIONINFO_TB,
	RESEARCH_HELP,
	REWARD,
	SHOP_INFO,
	SHOP_PRODUCTS,
	SHOP_SALES,
	SKILL_LEVEL,
	STONE_NEWS,
	STONE_NEWS_RANKING_REWARD,
	TT_BT,
	TT_SYSTEM,
	TT_UI,
	VIP_EXPLAIN,
	VIP_LEVEL,
	VOICELIST_BT,
	AFFECT_TYPE,
	AVATAR_LEVEL,
	AVATAR_RARITY,
	BINDING,
	CONDITION,
	ELEMENTAL,
	ELEMENTAL_RELATION,
	EQUIPMENT_OPTION,
	EQUIPMENT_SET,
	GLOBAL_DEFINE,
	ITEM_AFFECT,
	ITEM_AVATAR,
	ITEM_DECORATION,
	ITEM_EQUIPMENT,
	ITEM_PASSIVE,
	ITEM_PET_BASE,
	ITEM_SEQUENCE,
	ITEM_SKILL,
	ITEM_TROOPS,
	NOMINATE_SELECT,
	PERSONALITY,
	PET_CAPTURE,
	PET_EVOLUTION,
	PET_LOYALTY,
	PET_RARITY,
	PET_REVIVAL,
	TARGETING
}

/// <summary>
/// Values follow declaration order, so i_Id is 0 and ia_NominateSelect02 is 4; reordering changes
/// them.
/// </summary>
public enum TARGETING
{
	i_Id,
	ia_TargetType,
	ia_ExcludeAffectType,
	ia_NominateSelect01,
	ia_NominateSelect02
}

public enum TT_BT
{
	i_Id,
	s_Category,
	l_Text,
}

/// <summary>
/// Each value is set explicitly, so reordering members or adding new ones leaves existing numbers
/// unchanged.
/// </summary>
public enum TT_SERVER : long
{
	i_Id = 18295873486192640L,
	s_Category = 18366246525337600L,
	l_Text = 18366250820304896L,
	i_AfterTask = 18295886371094528L,
}

public enum TT_SYSTEM
{
	i_Id,
	s_Category,
	l_Text,
}

public enum TT_UI
{
	i_Id,
	s_Tag,
	l_Text,
}

/// <summary>
/// As with TT_SERVER, the values are fixed long constants that do not depend on declaration order.
/// </summary>
public enum USER_TASK : long
{
	i_Id = 8444249301319680L,
	l_descript = 8514622340464640L,
	i_prevTaskID = 8444257891254272L,
	i_openUserLevel = 8444262186221568L,
	s_releaseType = 8514635225366528L,
	s_action = 8514639520333824L,
	s_place = 8514643815301120L,
	ia_thingId = 8585016854446080L,
	s_operation = 8514652405235712L,
	s_uiCategory = 8514656700203008L,
	s_conditionJson = 8514660995170304L,
	s_deliver = 8514665290137600L,
	s_startDate = 8514669585104896L,
	s_endDate = 8514673880072192L,
	s_createDate = 8514678175039488L,
	s_expireDate = 8514682470006784L,
	s_resetReward = 8514686764974080L,
	s_check = 8514691059941376L,
	s_regionCode = 8514695354908672L,
}

public enum VIP_EXPLAIN
{
	i_Id,
	s_BenefitName,
	l_Text,
}

/// <summary>
/// There are twenty-six implicitly numbered members, so i_Id is 0 and i_RefreshCapture is 25.
/// </summary>
public enum VIP_LEVEL
{
	i_Id,
	i_VipPoint,
	f_AdventureStonePlusRate,
	i_100GateRecoverCount,
	f_100GateStonePlusRate,
	f_100GateCrackPlusRate,
	f_PvpPointPlusRate,
	f_GuildPointPlusRate,
	i_GuildRentalPetCount,
	i_MulitSweepEnable,
	i_GetSweepTicket,
	i_RaidSweepEnable,
	i_RareMysteryShopAlwaysEnable,
	i_AddMaxMeat,
	i_DayDungeonAddTicketCount,
	i_RefreshCount_Raid,
	i_RefreshCount_Guild,
	i_RefreshCount_Pvp,
	i_RefreshCount_100Gate,
	i_RefreshCount_Mystery,
	i_RefreshCount_RareMystery,
	i_RefreshCount_NormalShop,
	i_FarmRefillCount_Train,
	i_FarmRefillCount_Education,
	i_FarmRefillCount_Excavation,
	i_RefreshCapture
}

/// <summary>
/// After i_Id (0) and s_Category (1), the fifteen remaining members run from s_KR as 2 to s_TW as
/// 16.
/// </summary>
public enum VOICELIST_BT
{
	i_Id,
	s_Category,
	s_KR,
	s_CN,
	s_EN,
	s_PT,
	s_DE,
	s_ES,
	s_FR,
	s_ID,
	s_IT,
	s_JP,
	s_RU,
	s_AR,
	s_TH,
	s_TR,
	s_TW
}
