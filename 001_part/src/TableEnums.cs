/*
 * Defines named integer constants only, with no methods or shared state. Most enums start at i_Id
 * = 0 and leave every later member implicit, so each member's value is its zero-based position in
 * its own enum. Inserting, deleting or reordering such a member renumbers every member after it.
 * ItemType, OpenConditionDefine, LanguageCode and PetType instead give explicit numbers, so their
 * values stay fixed when members move. Identical member names in different enums usually carry
 * different values.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// Has 87 members numbered 0 to 86 by position. A member's value equals the count of members above
/// it: f_Hp_Role has 18 members before it, so it is 18, and ia_petResourceRevival is 86. Any stored
/// number for a later member shifts if one is added above it.
/// </summary>
public enum ITEM_PET_BASE
{
	i_Id = 0,
	l_Name,
	s_Tooltip,
	i_Ancestor,
	i_OP,
	s_Icon,
	i_Grade,
	i_GradeMax,
	i_GradeRarity,
	i_DeathTp,
	i_MaxLv,
	i_ElementalId,
	i_SubElementalId,
	ia_Skill,
	i_GuardSkill,
	i_RarityId,
	s_PetRoleIcon,
	l_PetRole,
	f_Hp_Role,
	f_Attack_Role,
	f_Defence_Role,
	f_Agility_Role,
	f_AccuracyRate,
	f_AvoidRate,
	f_CriticalRate,
	f_CriticalDamageRate,
	f_ResistCriticalDamage,
	f_RecoverTp_Role,
	f_RecoverTpEndBattle_Role,
	f_RecoverHpEndBattle_Role,
	f_ResistStun_Rate,
	f_ResistStone_Rate,
	f_ResistFreeze_Rate,
	f_ResistConfuse_Rate,
	f_ResistSleep_Rate,
	f_ResistDotDamageEarth,
	f_ResistDotDamageWater,
	f_ResistDotDamageFire,
	f_ResistDotDamageWind,
	f_ResistDotDamageVoid,
	i_Riding,
	i_PetPieceId,
	ia_awakeningGroupId,
	s_Prefab,
	f_ColliderCenterY,
	f_ColliderRadius,
	f_ColliderHeight,
	f_Scale,
	f_BossScale,
	f_UIScale,
	f_PetViewScale,
	/// <summary>
	/// The X, Y and Z members are adjacent at 51, 52 and 53. Adding 1 or 2 to the X value reaches Y
	/// or Z, but only while nothing is inserted between them.
	/// </summary>
	f_RideScale_X,
	f_RideScale_Y,
	f_RideScale_Z,
	f_HpbarHeight,
	i_ShadowNo,
	f_ShadowHeight,
	f_ShadowOffset,
	f_ShadowXSize,
	f_ShadowZSize,
	s_PetType,
	fa_CaptureHPCondition,
	fa_CaptureProbability,
	i_PetCaptureReward,
	i_PetVisibleContents,
	i_PetBookOrder,
	i_Decoration,
	f_ExtraPower,
	fa_SkillPower,
	fa_SkillPowerUp,
	/// <summary>
	/// ia_Acquire here is 70, while the same name is 11 in ITEM_PET_PIECE and 6 in ITEM_POTION. A
	/// value read through one enum cannot be cast to another by name.
	/// </summary>
	ia_Acquire,
	i_SellPrice,
	i_SellLevel,
	i_SellGrade,
	i_SellRevival,
	i_SellLoyalty,
	s_SkillSlot,
	s_compoundSkill,
	i_Intelligence,
	ia_CompoundId,
	i_IsSpecial,
	i_BalanceRevision,
	s_RevivalMateral,
	i_petLevelKey,
	i_skillLevelKey,
	ia_petResourceEvolution,
	ia_petResourceRevival,
};

public enum ITEM_PET_PIECE
{
	i_Id = 0,
	l_Name,
	l_Tooltip,
	s_Icon,
	i_PetId,
	s_PrefabName,
	i_MaxStack,
	i_SummonCount,
	i_Cost,
	i_CostFarewell,
	l_SummonText,
	ia_Acquire,
};

public enum ITEM_POINT
{
	i_Id = 0,
	l_Name,
	l_Tooltip,
	s_Icon,
	i_Default,
	i_MaxStack,
	i_TimeType,
	i_Period,
};

public enum ITEM_POTION
{
	i_Id = 0,
	l_Name,
	l_Tooltip,
	s_Icon,
	i_exp,
	i_MaxStack,
	ia_Acquire,
};

/// <summary>
/// Each base member is followed by its LvUp partner at the next value: s_Value is 3 and s_ValueLvUp
/// is 4, s_Prob is 5 and s_ProbLvUp is 6. s_ToolipTag and s_ToolipLvUpTag sit at 8 and 9.
/// </summary>
public enum ITEM_SEQUENCE
{
	i_Id = 0,
	s_DurationTurn,
	s_Flow,
	s_Value,
	s_ValueLvUp,
	s_Prob,
	s_ProbLvUp,
	s_BuffTarget,
	s_ToolipTag,
	s_ToolipLvUpTag,
};

public enum ITEM_SKILL
{
	i_Id = 0,
	l_Name,
	l_Tooltip,
	s_Icon,
	/// <summary>
	/// The PVE pair comes first at 4 and 5, ahead of the plain i_UseTp and f_UseTpLvUp at 6 and 7.
	/// Swapping the two pairs would swap every value the code reads for them.
	/// </summary>
	i_UseTp_PVE,
	f_UseTpLvUp_PVE,
	i_UseTp,
	f_UseTpLvUp,
	i_EnableTarget,
	i_TargetType,
	i_Elemental,
	i_SubElementalId,
	i_Count,
	i_AffectType,
	s_ActionType,
	i_TurnEnd,
	s_ProcessType,
	ia_SequenceId,
	s_AnimationCasting,
	s_AnimationLoop,
	s_AnimationAction,
	s_HitEffect,
	i_DamageType,
	i_enableMove,
	i_enableRotation,
	i_enableSkillScene,
	f_priority,
	i_NextSkill,
	i_GetOff,
	ia_SequenceTargetType,
	s_Style,
	s_AdditionalData,
	i_isPassive,
};

public enum ITEM_STAGE
{
	i_Id = 0,
	l_Name,
	l_Tooltip,
	s_Icon,
	s_Addr,
	i_StageNo,
	i_StageWeight,
	i_Disposable,
	/// <summary>
	/// The before, enter and after groups repeat with a stride of three: s_BeforeEvent, sa_Arg1 and
	/// i_Arg1Value are 8 to 10, s_EnterEvent starts at 11, and s_AfterEvent starts at 14.
	/// i_Arg4Value at 18 breaks the pattern because i_ConditionTaskID sits at 17 before it.
	/// </summary>
	s_BeforeEvent,
	sa_Arg1,
	i_Arg1Value,
	s_EnterEvent,
	sa_Arg2,
	i_Arg2Value,
	s_AfterEvent,
	sa_Arg3,
	i_Arg3Value,
	i_ConditionTaskID,
	i_Arg4Value,
	i_ConditionOrder,
	i_RewardID,
	i_BattlemapRotation,
	s_ShowBT,
	i_Monster_Power,
};

public enum ITEM_TREASURE_BOX
{
	i_Id = 0,
	l_Name,
	l_Tooltip,
	s_Icon,
	i_RewardId,
};

public enum ITEM_TROOPS
{
	i_Id = 0,
	s_Name,
	s_Tooltip,
	s_Icon,
	s_TroopsType,
	/// <summary>
	/// ia_PetId, ia_PetLevel and ia_PetGrade are 5, 6 and 7. They are the three members declared
	/// next to each other in that order.
	/// </summary>
	ia_PetId,
	ia_PetLevel,
	ia_PetGrade,
	s_SetStats,
	ia_DecorationId,
	ia_DecorationId2,
	i_RewardId,
	ia_MonsterType,
	fa_PetScale,
	s_AppendPetInfo,
	i_CaptureDisable,
	ia_isCompound,
	ia_petResource,
};

/// <summary>
/// Every value is written out, so members can be added anywhere without renumbering. The numbers
/// are not contiguous and run up to 5500000, which is well inside int range. Several names, such as
/// ITEM_PET_BASE, are also separate enum types in this file, so the member must be written
/// qualified as ItemType.ITEM_PET_BASE.
/// </summary>
public enum ItemType
{
	NOTHING = 0,
	ITEM_CONSUMABLE = 10000,
	RESEARCH_HELP = 20000,
	ITEM_PET_BASE = 30000,
	PET_RARITY = 43000,
	ITEM_AVATAR = 50000,
	ITEM_DIALOG_TABLE = 70000,
	ITEM_SKILL = 80000,
	PERSONALITY = 120000,
	PET_CAPTURE = 130000,
	ELEMENTAL_RELATION = 140000,
	PET_EVOLUTION = 150000,
	PET_LEVEL = 160000,
	AVATAR_LEVEL = 170000,
	VIP_LEVEL = 180000,
	EQUIPMENT_SET = 190000,
	ELEMENTAL = 200000,
	AFFECT_TYPE = 210000,
	PET_BOOK = 220000,
	RAID_WEEKLY = 250000,
	PARTYPVE_STAGE = 304000,
	ITEM_CHAPTERMAP = 310000,
	ITEM_LOCALMAP = 320000,
	ITEM_TROOPS = 340000,
	ITEM_CHALLENGE = 350000,
	ITEM_FARM = 360000,
	ITEM_AWAKENING_STONE = 370000,
	ITEM_PET_PIECE = 403000,
	ITEM_TREASURE_BOX = 410000,
	ITEM_POINT = 420000,
	ITEM_NONE = 430000,
	ITEM_EQUIPMENT = 441000,
	MAIL_FORM = 460000,
	PVP_DAILY_REWARD = 470000,
	CHALLENGE_GATE = 490000,
	ITEM_PASSIVE = 500000,
	CONDITION = 520000,
	ACCOUNT_LEVEL = 530000,
	ITEM_NAVIGATION = 540000,
	VIP_EXPLAIN = 550000,
	SHOP_INFO = 560000,
	CASH_PRODUCTS = 570000,
	RAID_DAILY = 580000,
	INVENTORY_POLICY = 590000,
	RAID_OPEN_PROBABILITY = 600000,
	PVP_WEEKLY = 610000,
	PVP_DAILY = 620000,
	PVP_WEEKLY_REWARD = 630000,
	PVP_INSIGNIA = 640000,
	PET_REVIVAL = 650000,
	AVATAR_RARITY = 660000,
	SKILL_LEVEL = 670000,
	SHOP_SALES = 680000,
	PET_LOYALTY = 690000,
	ITEM_DECORATION = 720000,
	TARGETING = 740000,
	MAIL_POLICY = 750000,
	ITEM_MAIL_PRODUCTS = 760000,
	STONE_NEWS = 770000,
	ITEM_SEQUENCE = 780000,
	TT_SYSTEM = 800000,
	TT_UI = 810000,
	TT_BT = 820000,
	PET_AWAKENING = 830000,
	GROWTH_DISTRIBUTION = 840000,
	LOADING_TOOLTIP = 850000,
	RAID_REP_REWARD = 860000,
	LOADING_IMAGE = 870000,
	COMMON_SCHEDULE = 880000,
	CASH_POLICY = 900000,
	ITEM_POTION = 910000,
	ITEM_DAY_DUNGEON = 920000,
	NICKNAME = 930000,
	ATTENDANCE = 941000,
	PET_BOARD = 950000,
	EQUIPMENT_OPTION = 980000,
	ITEM_GRADE_TITLE = 990000,
	SHOP_PRODUCTS = 2110000,
	STONE_NEWS_RANKING_REWARD = 3020000,
	PARTYPVE_DEFINE = 3030000,
	COMPOUND_LIST = 3053000,
	REGIONINFO_TB = 3060000,
	VOICELIST_BT = 3070000,
	HOT_TIME_SCHEDULE = 3080000,
	DAILY_QUEST_REWARD = 3090000,
	HOT_WEEK_SCHEDULE = 3090000,
	ITEM_STAGE = 3100000,
	ITEM_AFFECT = 3210000,
	NOMINATE_SELECT = 3220000,
	PET_RECOMMEND = 3230000,
	GUILD_EMBLEM = 3990000,
	GUILD_RIGHT = 4001000,
	GUILD_RAID = 4030000,
	GUILD_DEFINE = 4040000,
	ITEM_EQUIPMENT_CRAFT = 5011000,
	ITEM_JEWEL = 5020000,
	GUILD_RAID_RANKREWARD = 5100000,
	GUILD_FACILITY = 5201000,
	GUILD_POINT = 5210000,
	GUILD_RANKING = 5220000,
	GUILD_ATTENDANCE = 5230000,
	PUSH_POLICY = 5240000,
	CASH_SHOP_INFO = 5250000,
	CASH_SHOP_PRODUCTS = 5300000,
	CASH_SHOP_SALES = 5400000,
	NOTICE_POLICY = 5500000,
};

/// <summary>
/// ia_DisplayPlace, i_StartLevel and i_EndLevel are 8, 9 and 10 here, but 3, 4 and 5 in
/// LOADING_TOOLTIP. Code shared between the two enums cannot reuse the raw numbers.
/// </summary>
public enum LOADING_IMAGE
{
	i_Id = 0,
	i_ImageType,
	s_PrefabName,
	i_PetId,
	s_PetImage,
	s_BgImage,
	l_PetNameTag,
	l_PetDescTag,
	ia_DisplayPlace,
	i_StartLevel,
	i_EndLevel,
};

public enum LOADING_TOOLTIP
{
	i_Id = 0,
	l_Tooltip,
	i_MustLoadingImage,
	ia_DisplayPlace,
	i_StartLevel,
	i_EndLevel,
};

/// <summary>
/// Explicit values run from 0 to 14 with no gap. A 15-element array indexed by the cast value
/// therefore has exactly one slot for each member.
/// </summary>
public enum LanguageCode
{
	KR = 0,
	CN = 1,
	EN = 2,
	PT = 3,
	DE = 4,
	ES = 5,
	FR = 6,
	ID = 7,
	IT = 8,
	JP = 9,
	RU = 10,
	AR = 11,
	TH = 12,
	TR = 13,
	TW = 14,
};

public enum MAIL_FORM
{
	i_Id = 0,
	l_MailText,
	i_Reason,
	i_SubReason,
};

public enum MAIL_POLICY
{
	i_Id = 0,
	s_Policy,
	l_Text,
	s_policy_info,
};

public enum NICKNAME
{
	i_Id = 0,
	s_NickName,
};

public enum NOMINATE_SELECT
{
	i_Id = 0,
	s_Name,
	s_Description,
	f_Param,
};

public enum NOTICE_POLICY
{
	i_Id = 0,
	i_Enable,
	s_Prefab,
	l_Title,
	i_NoticeLocation,
	i_Order,
	i_ReopenCondition,
	i_UserTask_idx,
	ia_cash_shop_products_idx,
	i_AfterAction,
	l_Text,
};

/// <summary>
/// Apart from None, the values lie in the 540000 block, the same base number that
/// ItemType.ITEM_NAVIGATION holds. A maintainer adding an entry must pick an unused number
/// explicitly.
/// </summary>
public enum OpenConditionDefine
{
	None = 0,
	OP_Adventure = 540001, // 모험 컨텐츠
	OP_Raid = 540002, // 레이드
	OP_Daily_Dungeon = 540003, // 일일 던전
	OP_Hundred_Dungeon = 540004, // 백개의 던전
	OP_Pvp = 540005, // PVP
	OP_Friend = 540006, // 친구
	OP_Quest = 540007, // 퀘스트
	OP_Mail = 540008, // 우편
	OP_Chatting = 540009, // 채팅
	OP_Research = 540010, // 연구
	OP_Farm = 540011, // 목장 기능
	OP_Farm_Train = 540012, // 펫스미스/농장-> 선택선 펫 강화
	OP_Farm_Train_Slot_1 = 540013, // 펫스미스/농장->선택션 펫강화-> 1번째 슬롯 개방
	OP_Farm_Train_Slot_2 = 540014, // 펫스미스/농장->선택션 펫강화-> 2번째 슬롯 개방
	OP_Farm_Train_Slot_3 = 540015, // 펫스미스/농장->선택션 펫강화-> 3번째 슬롯 개방
	OP_Farm_Education = 540016, // 펫스미스/농장-> 선택식 펫 교육
	OP_Farm_Education_Slot_1 = 540017, // 펫스미스/농장->선택션 펫 교육-> 1번째 슬롯 개방
	OP_Farm_Education_Slot_2 = 540018, // 펫스미스/농장->선택션 펫 교육-> 2번째 슬롯 개방
	OP_Farm_Explorer = 540019, // 펫스미스/농장-> 신규 탐험 개방
	OP_Farm_Explorer_Slot_1 = 540020, // 펫스미스/농장->신규 탐험-> 1번째 슬롯 개방
	OP_Farm_Explorer_Slot_2 = 540021, // 펫스미스/농장->신규 탐험-> 2번째 슬롯 개방
	OP_Farm_Explorer_Slot_3 = 540022, // 펫스미스/농장->신규 탐험-> 3번째 슬롯 개방
	OP_Farm_Excavation = 540023, // 펫스미스/농장-> 유적 발굴대 개방
	OP_Farm_Excavation_Slot_1 = 540024, // 펫스미스/농장->유적 발굴대-> 1번째 슬롯 개방
	OP_Farm_Excavation_Slot_2 = 540025, // 펫스미스/농장->유적 발굴대-> 2번째 슬롯 개방
	OP_Farm_Excavation_Slot_3 = 540026, // 펫스미스/농장->유적 발굴대-> 3번째 슬롯 개방
	OP_Farm_Graze = 540027, // 펫스미스/농장-> 방목(친구목장) 개방
	OP_Farm_Graze_Slot_1 = 540028, // 펫스미스/농장->방목(친구목장)-> 1번째 슬롯 개방
	OP_Farm_Graze_Slot_2 = 540029, // 펫스미스/농장->방목(친구목장)-> 2번째 슬롯 개방
	OP_Farm_Graze_Slot_3 = 540030, // 펫스미스/농장->방목(친구목장)-> 3번째 슬롯 개방
	OP_Farm_Graze_Slot_4 = 540031, // 펫스미스/농장->방목(친구목장)-> 4번째 슬롯 개방
	OP_Farm_Graze_Slot_5 = 540032, // 펫스미스/농장->방목(친구목장)-> 5번째 슬롯 개방
	OP_Farm_Graze_Slot_6 = 540033, // 펫스미스/농장->방목(친구목장)-> 6번째 슬롯 개방
	OP_Stone_News = 540034, // 펫스미스/스톤뉴스
	OP_Awakening = 540035, // 펫스미스/각성
	OP_SouleStone = 540036, // 펫스미스/소울스톤->합성
	OP_Guild = 540037, // 클랜
	OP_Event = 540038, // 펫스미스/이벤트
	OP_Option = 540039, // 펫스미스/옵션
	OP_Pet_Management = 540040, // 펫스미스/펫 관리
	OP_Avatar_Management = 540041, // 펫스미스/아바타 관리
	OP_Equipment_Craft = 540042, // 펫스미스/장비 제작
	OP_Pet_Book = 540043, // 펫스미스/펫 도감
	OP_General_Shop = 540044, // 펫스미스/일반상점
	OP_Team_Management = 540045, // 펫스미스/팀 관리
	OP_Shinbi_Shop = 540046, // 펫스미스/신비상점
	OP_Attendance = 540047, // 펫스미스/출석부
	/// <summary>
	/// No member is declared for 540048 or 540049. Casting either number produces an unnamed value,
	/// for which Enum.IsDefined returns false.
	/// </summary>
	OP_Pet_Shop = 540050, // 펫스미스/펫쌀집
	OP_Pve = 540051, // PvE
	OP_Farewell = 540052, // 펫스미스/펫쌀집/전승
	OP_Pet_Combine = 540053, // 펫스미스/펫제작
	OP_Package_Shop = 540054, // 펫스미스/상점/패키지상점
	OP_Inventory = 540055, // 인벤토리
	OP_Guide = 540056, // 가이드
	/// <summary>
	/// This member sits far above the sequential run, so loops over a numeric range from 540001
	/// upward do not reach it.
	/// </summary>
	OP_MainLobby = 549999, // 메인로비
};

public enum PARTYPVE_DEFINE
{
	i_Id = 0,
	i_Value,
};

/// <summary>
/// Position arithmetic gives i_Reward_1 to i_Reward_4 as 12 to 15 and i_Piece_Reward_1 to
/// i_Piece_Reward_4 as 19 to 22. It also gives fa_stonepetChance1 to fa_stonepetChance4 as 24 to
/// 27, followed by ia_stonepetId at 28 and fa_stonepetReward at 29. So reward n is 11 + n and
/// chance n is 23 + n.
/// </summary>
public enum PARTYPVE_STAGE
{
	i_Id = 0,
	l_Name,
	i_Chapter,
	i_Local,
	ia_TroopsId,
	i_Meat,
	i_MeatRefund,
	s_SceneFile,
	i_BattlemapRotation,
	i_MVPRewardId,
	i_BossAttack,
	i_TotalTurn,
	i_Reward_1,
	i_Reward_2,
	i_Reward_3,
	i_Reward_4,
	i_Reward_Boss,
	i_Reward_Supporter,
	i_RewardIcon,
	i_Piece_Reward_1,
	i_Piece_Reward_2,
	i_Piece_Reward_3,
	i_Piece_Reward_4,
	i_JoinCondition,
	fa_stonepetChance1,
	fa_stonepetChance2,
	fa_stonepetChance3,
	fa_stonepetChance4,
	ia_stonepetId,
	fa_stonepetReward,
};

public enum PERSONALITY
{
	i_Id = 0,
	l_Name,
	l_Tooltip,
	s_Icon,
	f_Hp_Role,
	f_Attack_Role,
	f_Defence_Role,
	f_Agility_Role,
	f_Hp_Role_Bonus,
	f_Attack_Role_Bonus,
	f_Defence_Role_Bonus,
	f_Agility_Role_Bonus,
	i_Enchant_Max,
};

/// <summary>
/// The twelve ia_awakening_ members occupy 3 to 14, in blocks of three per element. Earth is 3 to
/// 5, Water 6 to 8, Fire 9 to 11 and Wind 12 to 14. In each block the single-element member is in
/// the middle, between two mixed members.
/// </summary>
public enum PET_AWAKENING
{
	i_Id = 0,
	i_AwakeningLv,
	i_AwakeningGoldNeeds,
	ia_awakening_EarthAndWind,
	ia_awakening_Earth,
	ia_awakening_EarthAndWater,
	ia_awakening_WaterAndEarth,
	ia_awakening_Water,
	ia_awakening_WaterAndFire,
	ia_awakening_FireAndWater,
	ia_awakening_Fire,
	ia_awakening_FireAndWind,
	ia_awakening_WindAndFire,
	ia_awakening_Wind,
	ia_awakening_WindAndEarth,
	ia_awakeningPetStoneNeeds,
};

public enum PET_BOARD
{
	i_Id = 0,
	i_Score,
	l_GradeTitle,
	s_Emblem,
	i_AddWrite,
	i_Reward,
}

public enum PET_BOOK
{
	i_Id = 0,
	i_ChapterId,
	ia_Chapter_Pet_Id,
	ia_Reward_Count,
	ia_Reward_Id,
};

public enum PET_CAPTURE
{
	i_Id = 0,
	f_HpBelow100,
	f_HpBelow50,
	f_HpBelow30,
	f_HpBelow10,
	f_Sweep,
};

/// <summary>
/// Each Min member is immediately followed by its Max, from f_EvolutionHpMin at 6 to
/// f_EvolutionAgilityMax at 13. The four ia_Reward_ members then follow at 14 to 17 in Earth,
/// Water, Fire, Wind order.
/// </summary>
public enum PET_EVOLUTION
{
	i_Id = 0,
	i_EvolutionLvMax,
	ia_EvolutionExpNeeds,
	ia_EvolutionExpSupply,
	f_EvolutionExpLvBonus,
	ia_EvolutionGoldNeeds,
	f_EvolutionHpMin,
	f_EvolutionHpMax,
	f_EvolutionAttackMin,
	f_EvolutionAttackMax,
	f_EvolutionDefenceMin,
	f_EvolutionDefenceMax,
	f_EvolutionAgilityMin,
	f_EvolutionAgilityMax,
	ia_Reward_Earth,
	ia_Reward_Water,
	ia_Reward_Fire,
	ia_Reward_Wind,
};

/// <summary>
/// Since i_Id holds 0, i_expN has the value N + 1, for example i_exp0 is 1 and i_exp6 is 7.
/// </summary>
public enum PET_LEVEL
{
	i_Id = 0,
	i_exp0,
	i_exp1,
	i_exp2,
	i_exp3,
	i_exp4,
	i_exp5,
	i_exp6,
};

public enum PET_LOYALTY
{
	i_Id = 0,
	i_Level,
	i_Exp,
	f_Escape,
	f_Stop,
	f_Avatarattack,
	f_Teamattack,
	f_Randomattack,
	f_Noskill,
	i_Ride,
	f_Hprecovery,
	f_Doubleattack,
	f_Loyaltyprotect,
	f_Sprecovery,
	f_Jindodog,
	f_Avatasp,
	f_Collaboration,
};

/// <summary>
/// The stats always appear in Hp, Attack, Defence, Agility order, so for stat index s from 0 to 3
/// the values follow a fixed pattern. Base is 1 + s, BaseGR is 8 + s, GRMinControl is 15 + 2s,
/// GRMaxControl is 16 + 2s, Max is 23 + s and Balance is 27 + s. For Defence, s is 2, giving 3, 10,
/// 19, 20, 25 and 29.
/// </summary>
public enum PET_RARITY
{
	i_Id = 0,
	f_Hp_base,
	f_Attack_base,
	f_Defence_base,
	f_Agility_base,
	f_RecoverTpEndBattle_base,
	f_RecoverHpEndBattle_base,
	f_RecoverTp_base,
	f_Hp_BaseGR,
	f_Attack_BaseGR,
	f_Defence_BaseGR,
	f_Agility_BaseGR,
	f_RecoverTpEndBattle_BaseGR,
	f_RecoverHpEndBattle_BaseGR,
	f_RecoverTp_BaseGR,
	f_Hp_GRMinControl,
	f_Hp_GRMaxControl,
	f_Attack_GRMinControl,
	f_Attack_GRMaxControl,
	f_Defence_GRMinControl,
	f_Defence_GRMaxControl,
	f_Agility_GRMinControl,
	f_Agility_GRMaxControl,
	f_Hp_Max,
	f_Attack_Max,
	f_Defence_Max,
	f_Agility_Max,
	f_BalanceHp,
	f_BalanceAttack,
	f_BalanceDefence,
	f_BalanceAgility,
};

public enum PET_RECOMMEND
{
	i_Id = 0,
	i_Petidx,
	i_Grade,
}

/// <summary>
/// Min and Max members alternate from 4 to 11, following i_RevivalLv, i_RevivalPetNeeds and
/// i_RevivalGoldNeeds at 1 to 3.
/// </summary>
public enum PET_REVIVAL
{
	i_Id = 0,
	i_RevivalLv,
	i_RevivalPetNeeds,
	i_RevivalGoldNeeds,
	f_RevivalHpMin,
	f_RevivalHpMax,
	f_RevivalAttackMin,
	f_RevivalAttackMax,
	f_RevivalDefenceMin,
	f_RevivalDefenceMax,
	f_RevivalAgilityMin,
	f_RevivalAgilityMax,
};

public enum PUSH_POLICY
{
	i_Id = 0,
	i_PushType,
	i_PushTerm,
	s_PushCode,
	l_PushMessage,
};

public enum PVP_DAILY
{
	i_Id = 0,
	s_BaseDay,
};

/// <summary>
/// The member list is identical to PVP_WEEKLY_REWARD, so the same names carry the same numbers:
/// i_RewardId is 4 in both.
/// </summary>
public enum PVP_DAILY_REWARD
{
	i_Id = 0,
	i_League,
	i_Rank_Value,
	f_Rank_Percent,
	i_RewardId,
};

public enum PVP_INSIGNIA
{
	i_Id = 0,
	i_League,
	i_EloPoint,
	i_MinusEloPoint,
	i_Rank_Value,
	f_Rank_Percent,
	i_Reward,
	s_Insignia_Icon,
	l_Insignia_name,
};

/// <summary>
/// Without i_League, every following member is one lower than in the daily and weekly reward enums.
/// Here i_Rank_Value is 1 and i_RewardId is 3.
/// </summary>
public enum PVP_RANKING_REWARD
{
	i_Id = 0,
	i_Rank_Value,
	f_Rank_Percent,
	i_RewardId,
	l_RankText,
}

public enum PVP_WEEKLY
{
	i_Id = 0,
	s_BaseDay,
	i_PMHour,
};

public enum PVP_WEEKLY_REWARD
{
	i_Id = 0,
	i_League,
	i_Rank_Value,
	f_Rank_Percent,
	i_RewardId,
};

/// <summary>
/// Explicit values run from 0 to 18 with no gap.
/// </summary>
public enum PetType
{
	None = 0,
	BOSS = 1,
	AVATAR = 2,
	BOSSAVATAR = 3,
	PET = 4,
	BOSSPET = 5,
	NORMAL = 6,
	CREATURE = 7,
	SHIELD = 8,
	SCARECROW = 9,
	S1_BOSS = 10,
	EGG = 11,
	SCALEUP = 12,
	ZIANT = 13,
	DEAD_SUMMONER = 14,
	STANCE = 15,
	EVOLUTION = 16,
	NO_SHIFT = 17,
	STONEPET = 18,
};

/// <summary>
/// s_DayOfWeek and i_Activation take the place of the single s_BaseDay in RAID_WEEKLY. As a result,
/// every later same-named member here is one higher, for example i_RaidPetId is 3 here and 2 there,
/// and ia_meatreturn is 23 versus 22.
/// </summary>
public enum RAID_DAILY
{
	i_Id = 0,
	s_DayOfWeek,
	i_Activation,
	i_RaidPetId,
	ia_Search_Damage1st,
	ia_Damage2nd3rd,
	ia_Damage5per,
	ia_Participation,
	ia_GroupRange,
	s_FieldResource,
	ia_SummonTroops,
	s_BehaviorTree,
	ia_Btp_SkillId,
	i_RaidType,
	ia_meat,
	i_MaxLv,
	s_BossImage,
	s_ListBossImage,
	s_ResultImage,
	ia_recommend_power,
	ia_recommend_power_lvup,
	ia_recommend_elemental,
	i_OpenTaskId,
	ia_meatreturn,
};

public enum RAID_OPEN_PROBABILITY
{
	i_Id = 0,
	s_LocalmapAddr,
	f_Daily_Probability,
	f_Weekly_Probability,
};

public enum RAID_REP_REWARD
{
	i_Id = 0,
	ia_Weekly,
	ia_Daily,
};

public enum RAID_WEEKLY
{
	i_Id = 0,
	s_BaseDay,
	i_RaidPetId,
	ia_Search_Damage1st,
	ia_Damage2nd3rd,
	ia_Damage5per,
	ia_Participation,
	ia_GroupRange,
	s_FieldResource,
	ia_SummonTroops,
	s_BehaviorTree,
	ia_Btp_SkillId,
	i_RaidType,
	ia_meat,
	i_MaxLv,
	s_BossImage,
	s_ListBossImage,
	s_ResultImage,
	ia_recommend_power,
	ia_recommend_power_lvup,
	ia_recommend_elemental,
	i_OpenTaskId,
	ia_meatreturn,
};

public enum REGIONINFO_TB
{
	i_Id = 0,
	s_RegionCode,
	sa_CountryCode,
};

public enum RESEARCH_HELP
{
	i_Id = 0,
	l_Text,
	i_StartLevel,
	i_EndLevel,
	i_StartLocalmap,
	i_EndLocalmap,
};

public enum REWARD
{
	i_Id = 0,
	i_RewardType,
	json_RewardData,
};

/// <summary>
/// The numbered category members run from i_1_CategoryCount at 15 to i_20_CategoryCount at 34. The
/// member for category n therefore has the value 14 + n, so category 5 is 19. la_WelecomeMessage
/// and la_ThankyouMessage follow at 35 and 36.
/// </summary>
public enum SHOP_INFO
{
	i_Id = 0,
	l_Name,
	l_Tooltip,
	s_Icon,
	i_ExpireTimeMinute,
	i_AutoRefreshType,
	sa_RefreshTime,
	i_ShopProbability,
	i_RefreshCostType,
	ia_RefreshCostValue,
	s_EventShopOpenDate,
	s_EventShopCloseDate,
	s_NPC,
	s_Background,
	i_Count,
	i_1_CategoryCount,
	i_2_CategoryCount,
	i_3_CategoryCount,
	i_4_CategoryCount,
	i_5_CategoryCount,
	i_6_CategoryCount,
	i_7_CategoryCount,
	i_8_CategoryCount,
	i_9_CategoryCount,
	i_10_CategoryCount,
	i_11_CategoryCount,
	i_12_CategoryCount,
	i_13_CategoryCount,
	i_14_CategoryCount,
	i_15_CategoryCount,
	i_16_CategoryCount,
	i_17_CategoryCount,
	i_18_CategoryCount,
	i_19_CategoryCount,
	i_20_CategoryCount,
	la_WelecomeMessage,
	la_ThankyouMessage,
}

public enum SHOP_PRODUCTS
{
	i_Id = 0,
	i_ShopId,
	i_DeliverType,
	i_RewardId,
	l_ItemInfo,
	l_ItemAbstract,
	i_PriceType,
	i_Price,
	i_Category,
	i_Probability,
	i_ConditonAccountLevelMin,
	i_ConditonAccountLevelMax,
	i_DisplayOrder,
	i_LimitSaleCount,
	i_LimitSaleType,
	i_VipLevel,
}

public enum SHOP_SALES
{
	i_Id = 0,
	i_ShopId,
	i_ProductId,
	i_SalePrice,
	s_SaleStartDate,
	s_SaleEndDate,
	i_DayBuyCount,
	i_CoolTimeMinute,
	s_RefreshTime,
	s_EtcInfo,
	i_VipLevel,
	l_MainDesc,
}

/// <summary>
/// i_LevelupCost_Avatar sits at 1, so i_levelUpCostk has the value k + 1, from 2 for cost 1 to 7
/// for cost 6.
/// </summary>
public enum SKILL_LEVEL
{
	i_Id = 0,
	i_LevelupCost_Avatar,
	i_levelUpCost1,
	i_levelUpCost2,
	i_levelUpCost3,
	i_levelUpCost4,
	i_levelUpCost5,
	i_levelUpCost6,
};

public enum STONE_NEWS
{
	i_Id = 0,
	i_Type,
	i_UserTask,
	i_Weight,
	l_Title,
	s_Icon,
	i_Portrait,
	l_Text,
	l_Detail,
	i_RewardType,
}

/// <summary>
/// i_Rank_Value, f_Rank_Percent and i_RewardId land on 2, 3 and 4, the same values they have in
/// PVP_DAILY_REWARD, because i_RewardType fills position 1 here as i_League does there.
/// </summary>
public enum STONE_NEWS_RANKING_REWARD
{
	i_Id = 0,
	i_RewardType,
	i_Rank_Value,
	f_Rank_Percent,
	i_RewardId,
	s_RankText,
}
