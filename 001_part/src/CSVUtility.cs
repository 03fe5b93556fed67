/*
 * Resolves sheet and record enums by name and uses them to read item fields through CSV. GetType
 * looks a name up first as written and then under the BattleModule namespace; SafeCast and the
 * item helpers build on it to turn a sheet name and a record name into an Enum value. The item
 * helpers first classify an id with CSV.GetItemType, then use that type's name as the sheet enum's
 * name. The enums below give record positions for a few sheets, and LanguageUtility keeps the
 * chosen language in PlayerPrefs behind a static cache.
 */
using System;
using UnityEngine;

public static class CSVUtility 
{
	/// <summary>
	/// Type.GetType with a bare name searches only the calling assembly and the core library. The
	/// second attempt covers enums declared in the BattleModule namespace, and the result is null
	/// when neither name resolves.
	/// </summary>
	public static Type GetType(string TypeName)
	{
		Type type = _GetType(TypeName);
		if (type != null) return type;
		return _GetType("BattleModule." + TypeName);
	}
	static Type _GetType(string TypeName) 
	{
		return Type.GetType(TypeName);
	}
	/// <summary>
	/// Returns null instead of throwing when either the sheet type or the record member is missing,
	/// so callers must check the result.
	/// </summary>
	public static Enum SafeCast (string sheet, string record)
	{
		// The sheet name is upper-cased before lookup, matching enums such as ATTENDANCE.
		// Enum.IsDefined matches the record name case-sensitively.
		var type = GetType(sheet.ToUpper());
		if (type != null && Enum.IsDefined(type, record))
		{			
			return (Enum)Enum.Parse(type, record);
		}
		else
		{			
			return null;
		}
	}

    /// <summary>
    /// A negative result from CSV.GetItemType marks an unknown id and becomes ItemType.NOTHING.
    /// Passing log as false suppresses the message; the item helpers below do this because they log
    /// their own.
    /// </summary>
    public static ItemType GetItemType(int id, bool log = true)
    {
        int itemType = CSV.GetItemType(id);
        if (itemType < 0)
        {
            if (log)
            {
                CSV.Log("Can't Find ItemType ID: " + id.ToString());
            }
            return ItemType.NOTHING;
        }
        return (ItemType) itemType ;
    }
	/// <summary>
	/// 取得物品名稱
	/// </summary>
	/// <returns>The item name.</returns>
	/// <param name="id">Identifier.</param>
	public static string GetItemName(int id)
	{
		var itemType = GetItemType(id, false);
		// An item type whose numeric value is 0 skips the lookup. The enum named after the item
		// type must define l_Name, or the fallback logs and returns string.Empty.
		if (itemType != 0)
		{
			var type = GetType(itemType.ToString());
			if (type != null && Enum.IsDefined(type, "l_Name"))
			{
				return CSV.GetString(id, (Enum) Enum.Parse(type, "l_Name"));
			}
		}

		CSV.Log(string.Format("Can't Find Item Name:id:{0},ItemType:{1}", id, itemType));
		return string.Empty;
	}
	/// <summary>
	/// 取得物品Icon
	/// </summary>
	/// <returns>The item icon.</returns>
	/// <param name="id">Identifier.</param>
	public static string GetItemIcon(int id) {
		var itemType = GetItemType(id, false);
		if (itemType != 0)
		{
			var type = GetType(itemType.ToString());
			if (type != null && Enum.IsDefined(type, "s_Icon"))
			{
				return CSV.GetString(id, (Enum) Enum.Parse(type, "s_Icon"));
			}
		}		
		
		CSV.Log(string.Format("Can't Find Item Name:id:{0},ItemType:{1}", id, itemType));
		return string.Empty;
	}
	/// <summary>
	/// 物品Tooltip
	/// </summary>
	/// <returns>The item tooltip.</returns>
	/// <param name="id">Identifier.</param>
	public static string GetItemTooltip(int id) {
		var itemType = GetItemType(id, false);
		if (itemType != 0)
		{
			var type = GetType(itemType.ToString());
            if (type != null)
            {
			    // l_Tooltip is preferred, and s_Tooltip is used for sheets that define only that
			    // record.
			    if (Enum.IsDefined (type, "l_Tooltip")) {
				    return CSV.GetString (id, (Enum)Enum.Parse (type, "l_Tooltip"));
			    } else if (Enum.IsDefined (type, "s_Tooltip")) {
				    return CSV.GetString (id, (Enum)Enum.Parse (type, "s_Tooltip"));
			    }
            }
        }
		CSV.Log(string.Format("Can't Find Item Tooltip:id:{0},ItemType:{1}", id, itemType));
		return string.Empty;
	}


}

/// <summary>
/// Each member's value is its record position, which CSVSheet shifts into the key's top byte. i_Id
/// = 0 makes the id column record 0, the one GetIdList reads row ids from. The prefix letter (i_,
/// f_, s_, l_, ia_) is what ErrorCode's first-character switch reads.
/// </summary>
public enum AVATAR_LEVEL : int {
	i_Id = 0,
	i_Avatar_Exp = 1,
}
public enum ACCOUNT_LEVEL : int {
	i_Id = 0,
	i_Exp = 1,
	i_MaxEnergy = 2,
	i_MaxFriends = 3,
	i_reward = 4,
}
public enum ATTENDANCE : int {
	i_Id = 0,
	i_Type = 1,
	l_Name = 2,
	s_StartDate = 3,
	i_Period = 4,
	ia_RewardId = 5,
}
/// <summary>
/// Values must stay below 256 to fit the key's record byte; the highest here is 151.
/// </summary>
public enum AFFECT_TYPE : int {
	i_Id = 0,
	s_Name = 1,
	f_PowerValue = 2,
	s_None = 3,
	s_Hit = 4,
	s_Miss = 5,
	s_Critical = 6,
	s_ReplaceSkill = 7,
	s_PysicalSkill = 8,
	s_Passive = 9,
	s_DelayPassive = 10,
	s_DefaultSkill = 11,
	s_SetHp = 12,
	s_EnchantSkill = 13,
	s_ReviveSkill = 14,
	s_ChangePetSkill = 15,
	s_Capture = 16,
	s_Drain = 17,
	s_RecoverTp = 18,
	s_CrossFire = 19,
	s_ActiveRecoverTp = 20,
	s_BeHitedRecoverTp = 21,
	s_ChangePosition = 22,
	s_Decision = 23,
	s_Branch = 24,
	s_Loyalty = 25,
	s_Summon = 26,
	s_DecisionProbability = 27,
	s_NotDoing = 28,
	s_DamageShare = 29,
	s_RemoveProtectPosition = 30,
	s_RemoveMarks = 31,
	s_WorldTourReturnSkill = 32,
	s_Sequence = 33,
	s_DamageReduce = 34,
	s_DamageToHeal = 35,
	s_DamageReflect = 36,
	s_Delay = 37,
	s_AddHitDamage = 38,
	s_Immune = 39,
	s_Overwrite = 40,
	s_PerfectHit = 41,
	s_ChangingTargeting = 42,
	s_Chaining = 43,
	s_Collaboration = 44,
	s_TeamShieldSummon = 45,
	s_GravityDamage = 46,
	s_AdjustStats = 47,
	s_AfterDeathSkill = 48,
	s_TroopSummon = 49,
	s_Notify = 50,
	s_FixedDamage = 51,
	s_ChargingSkill = 52,
	s_SkillLevel = 53,
	s_UseTp = 54,
	s_DecisionProperty = 55,
	s_WinRecoverValue = 56,
	s_BullseyeCriticalHit = 57,
	s_LoyaltyChange = 58,
	s_Disaster = 59,
	s_DecisionProbability_Travel = 60,
	s_EnchantStat_Buff = 61,
	s_PassiveStat_Buff = 62,
	s_EnchantStat_Debuff = 63,
	s_PassiveStat_Debuff = 64,
	s_StackStat_Buff = 65,
	s_StackStat_Debuff = 66,
	s_Heal_Buff = 67,
	s_DrainLifeStatus = 68,
	s_BodyGuardStatus = 69,
	s_ImmortalStatus = 70,
	s_HideStatus = 71,
	s_SealSkillStatus = 72,
	s_ChangeElementalStatus = 73,
	s_NormalStatus = 74,
	s_StunStatus = 75,
	s_SleepStatus = 76,
	s_ConfuseStatus = 77,
	s_StoneStatus = 78,
	s_FreezeStatus = 79,
	s_TpChange_Buff = 80,
	s_TpChange_Debuff = 81,
	s_DamageReduceStatus = 82,
	s_CounterAttackStatus = 83,
	s_DamageReflectStatus = 84,
	s_DeadStatus = 85,
	s_DotDamageEarth_Debuff = 86,
	s_DotDamageWater_Debuff = 87,
	s_DotDamageFire_Debuff = 88,
	s_DotDamageWind_Debuff = 89,
	s_DotDamageVoid_Debuff = 90,
	s_ImmuneStatus = 91,
	s_HealBuffReduceStatus = 92,
	s_ProvocationStatus = 93,
	s_RageStatus = 94,
	s_SealDefaultSkillStatus = 95,
	s_LeavingStatus = 96,
	s_LoyaltyStatus = 97,
	s_ShieldStatus = 98,
	s_FlatStatus = 99,
	s_ChargingStatus = 100,
	s_TransformStatus = 101,
	s_DisguiseStatus = 102,
	s_CountShieldStatus = 103,
	s_DotDamage = 104,
	s_BadStatus = 105,
	s_Escape = 106,
	s_DamageShareStatus = 107,
	s_CalledStatus = 108,
	s_DamageToHealStatus = 109,
	s_LureStatus = 110,
	s_RidingPetDamageShareStatus = 111,
	s_MarkStatus = 112,
	s_Loyalty_RecoverTp = 113,
	s_BossStatus = 114,
	s_AvatarStatus = 115,
	s_RidingPetStatus = 116,
	s_ShieldDamageToHealStatus = 117,
	s_DefenseStatus = 118,
	s_FrontCenterPositionStatus = 119,
	s_FrontSidePositionStatus = 120,
	s_BackPositionStatus = 121,
	s_RestStatus = 122,
	s_PassiveTurnStat_Buff = 123,
	s_PassiveTurnStat_Debuff = 124,
	s_GoodStatus = 125,
	s_GolrosStatus = 126,
	s_SpawnCalledStatus = 127,
	s_VergaStatus = 128,
	s_IncidenceEnchantStat_Buff = 129,
	s_IncidenceEnchantStat_Debuff = 130,
	s_IncidencePassiveStat_Buff = 131,
	s_IncidencePassiveStat_Debuff = 132,
	s_ToleranceEnchantStat_Buff = 133,
	s_ToleranceEnchantStat_Debuff = 134,
	s_ResistanceEnchantStat_Buff = 135,
	s_ResistanceEnchantStat_Debuff = 136,
	s_TolerancePassiveStat_Buff = 137,
	s_TolerancePassiveStat_Debuff = 138,
	s_ResistancePassiveStat_Buff = 139,
	s_ResistancePassiveStat_Debuff = 140,
	s_StanceStatus = 141,
	s_HitToCriticalStatus = 142,
	s_MarkStatus2 = 143,
	s_BossHitBuffStatus = 144,
	s_isDebuff = 145,
	ia_Child = 146,
	s_StayEffect = 147,
	s_AttachType = 148,
	s_OffEffect = 149,
	s_Shader_Start = 150,
	s_Shader_Loop = 151,
}


/// <summary>
/// Reads the language from PlayerPrefs once and then serves the cached value.
/// </summary>
public class LanguageUtility
{
    /// <summary>
    /// 目前語系以 LanguageCode 的Enum 定義
    /// </summary>
    public static LanguageCode GetLanguageCode()
    {        
        if (_initLocale) 
        {
            return _languageCode;
        }
        // With no stored key, the first value from Enum.GetValues becomes the language; that
        // method sorts by numeric value. The enum is found through CSVUtility.GetType.
        if (!PlayerPrefs.HasKey("LanguageCode"))
        {
            _languageCode = (LanguageCode) Enum.GetValues(CSVUtility.GetType("LanguageCode")).GetValue(0);
        }
        else
        {
            // Enum.Parse throws if the stored string names no LanguageCode member. _initLocale
            // then stays false, so the next call reads PlayerPrefs again.
            _languageCode = (LanguageCode)Enum.Parse(typeof(LanguageCode), PlayerPrefs.GetString("LanguageCode"));
        }
        _initLocale = true;
        return _languageCode;
    }
 
    /// <summary>
    /// 變更語系以 LanguageCode 的Enum 定義
    /// </summary>
    /// <param name="locale">Locale.</param>
    public static void SetLanguageCode(LanguageCode locale)
    {
        // Updates the cache and the stored key together but leaves _initLocale as it is. If
        // GetLanguageCode has not run yet, it will read back the value just stored.
        _languageCode = locale;
        PlayerPrefs.SetString("LanguageCode", locale.ToString());
    }

    private static bool _initLocale = false;
    private static LanguageCode _languageCode;
}
