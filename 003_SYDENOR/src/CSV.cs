using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Unity Reource loader only
/// </summary>
public class CSVAdapter
{
    public delegate UnityEngine.Object ResourceLoaderFunc(string fileName);
    public delegate Type GetTypeFunc(string typeName);

    static ResourceLoaderFunc m_ResourceLoaderFunc;
    static GetTypeFunc m_GetTypeFunc;

    public static void SetResourceLoaderFunc(ResourceLoaderFunc func)
    {
        m_ResourceLoaderFunc = func;
    }

    public static TextAsset ResourceLoader(String fileName)
    {
        if (m_ResourceLoaderFunc == null)
        {
			if (Application.isPlaying)
	            Debug.LogWarning("CSVAdapter : Unlinked Resource loader!!!, call SetResourceLoaderFunc()");
            return (TextAsset)Resources.Load(System.IO.Path.ChangeExtension(fileName, null));
        }

        return (TextAsset)m_ResourceLoaderFunc(fileName);
    }


    public static void SetGetTypeFunc(GetTypeFunc func)
    {
        m_GetTypeFunc = func;
    }

    public static Type GetType(string typeName)
    {
        if (m_GetTypeFunc == null)
        {
#if UNITY_EDITOR_DEBUG
			if (Application.isPlaying)
                Debug.LogWarning("CSVAdapter : Unlinked typeofType loader!!!, call SetTypeLoaderFunc()");
#endif
            return Type.GetType(typeName);
        }

        return m_GetTypeFunc(typeName);
    }
}

public static class CSV
{
    public const int SHEET_BIT = 16;
    public const string EXTENSION = ".bytes";

	private static CSVSheet[] _table;
    private static SheetInfo[] _sheetInfo;
    private static bool _initialized;

    public static Dictionary<string, int> LocaleSheetInfo = new Dictionary<string, int>
    {
		{"ACCOUNT_LEVEL",0},
		{"ASYNCPVP_DAILY_REWARD",131068},
		{"ASYNCPVP_DEFENCE_REWARD",0},
		{"ASYNCPVP_DEFINE",0},
		{"ASYNCPVP_NEWRECORD_REWARD",0},
		{"ASYNCPVP_RESULT_REWARD",131068},
		{"ASYNCPVP_SEASON_DEFINE",131068},
		{"ATTENDANCE",131068},
		{"AWAKENING_EXCHANGE",0},
		{"CASH_POLICY",0},
		{"CASH_SHOP_INFO",131068},
		{"CASH_SHOP_PRODUCTS",131068},
		{"CASH_SHOP_SALES",65532},
		{"CHALLENGE_GATE",131068},
		{"CHAT_LANGUAGE_CODE",131068},
		{"CHOICE_PET",0},
		{"COMMON_SCHEDULE",0},
		{"COMPOUND_LIST",0},
		{"COUNTRY_TIME_MANAGER",0},
		{"DAILY_QUEST_REWARD",0},
		{"DUNGEON_LIST",0},
		{"DUNGEON_SCHEDULE",0},
		{"EVENTDUNGEON_BOSS_INFO",0},
		{"EVENTDUNGEON_LEVELINFO",131068},
		{"EVENTDUNGEON_LIST",131068},
		{"EVENTPVP_DAILY_REWARD",0},
		{"EVENTPVP_DEFINE",0},
		{"EVENTPVP_INSIGNIA",131068},
		{"EVENTPVP_LIST",131068},
		{"EVENTPVP_SEASON_REWARD",0},
		{"EVENTPVP_WEEKLY_REWARD",0},
		{"EVENT_ATTENDANCE",131068},
		{"EVENT_RESOURCE_MAP",131068},
		{"GLOBAL_COMMON_SCHEDULE",0},
		{"GROWTH_DISTRIBUTION",0},
		{"GROWTH_REVIVAL",0},
		{"GROWTH_REVIVAL_EXTEND",0},
		{"GUILD_ATTENDANCE",131068},
		{"GUILD_DEFINE",0},
		{"GUILD_EMBLEM",131068},
		{"GUILD_FACILITY",131068},
		{"GUILD_POINT",131068},
		{"GUILD_RAID",131068},
		{"GUILD_RAID_RANKREWARD",0},
		{"GUILD_RANKING",131068},
		{"GUILD_RIGHT",131068},
		{"GUILD_WAR",0},
		{"GUILD_WAR_BUFF",0},
		{"GUILD_WAR_DAILY_POINT",131068},
		{"GUILD_WAR_DEFINE",0},
		{"GUILD_WAR_LEAGUE",131068},
		{"GUILD_WAR_MANAGER",0},
		{"GUILD_WAR_MAP",0},
		{"GUILD_WAR_MATCH",0},
		{"GUILD_WAR_REWARD",0},
		{"GUILD_WAR_SEASON",0},
		{"GUILD_WAR_SEASON_REWARD",131068},
		{"GUILD_WAR_WORLD",0},
		{"GUILD_WAR_WORLDSIZE_DEFINE",0},
		{"HOT_TIME_SCHEDULE",131068},
		{"HOT_WEEK_SCHEDULE",131068},
		{"INVENTORY_POLICY",0},
		{"ITEM_AWAKENING_STONE",131068},
		{"ITEM_CHALLENGE",131068},
		{"ITEM_CHALLENGE_DEFINE",0},
		{"ITEM_CHALLENGE_MAZE",0},
		{"ITEM_CHAPTERMAP",131068},
		{"ITEM_COME_BACK_EVENT",131068},
		{"ITEM_CONSUMABLE",131068},
		{"ITEM_COSTUME",0},
		{"ITEM_DAY_DUNGEON",131068},
		{"ITEM_DAY_DUNGEON_ACHIEVE",0},
		{"ITEM_DIALOG_TABLE",131068},
		{"ITEM_EQUIPMENT_CRAFT",131068},
		{"ITEM_EXCHANGE_LIST",0},
		{"ITEM_EXCHANGE_MANAGER",131068},
		{"ITEM_FARM",131068},
		{"ITEM_GRADE_TITLE",131068},
		{"ITEM_JEWEL",131068},
		{"ITEM_LOCALMAP",131068},
		{"ITEM_LOTTERY",131068},
		{"ITEM_MAIL_PRODUCTS",131068},
		{"ITEM_MATERIAL",131068},
		{"ITEM_NAVIGATION",131068},
		{"ITEM_NONE",131068},
		{"ITEM_PET_ESSENCE_LEVEL",0},
		{"ITEM_PET_PIECE",131068},
		{"ITEM_POINT",131068},
		{"ITEM_POTION",131068},
		{"ITEM_QUIZ",0},
		{"ITEM_SEASON_POINT",131068},
		{"ITEM_STAGE",131068},
		{"ITEM_TICKET",131068},
		{"ITEM_TREASURE_BOX",131068},
		{"LANGUAGE_TIME_MANAGER",0},
		{"LOADING_IMAGE",131068},
		{"LOADING_TOOLTIP",131068},
		{"MAIL_FORM",131068},
		{"MAIL_POLICY",131068},
		{"MAP_TOOL_OBJECT_LIST",0},
		{"MATCH_GAME_ITEM",0},
		{"MATCH_GAME_MODE",0},
		{"MINI_GAME_GOLD_BOX",0},
		{"MINI_GAME_SHAKE",0},
		{"MINI_GAME_VOTE",0},
		{"NICKNAME",0},
		{"NOTICE_POLICY",131068},
		{"PARTYPVERAID_STAGE",131068},
		{"PARTYPVE_DEFINE",0},
		{"PARTYPVE_STAGE",131068},
		{"PET_AWAKENING",0},
		{"PET_BOARD",131068},
		{"PET_BOOK",0},
		{"PET_LEVEL",0},
		{"PET_RECIPE",131068},
		{"PET_RECOMMEND",0},
		{"POWER_GAGE",0},
		{"PUSH_POLICY",131068},
		{"PVP_DAILY_REWARD",0},
		{"PVP_INSIGNIA",131068},
		{"PVP_WEEKLY_REWARD",0},
		{"RAID_DAILY",0},
		{"RAID_OPEN_PROBABILITY",0},
		{"RAID_REP_REWARD",0},
		{"RAID_WEEKLY",0},
		{"REBIRTH_PET",0},
		{"REBIRTH_QUEST",131068},
		{"REGIONINFO_TB",0},
		{"REGION_REPRESENTATIVE_COUNTRY",131068},
		{"RESEARCH_HELP",131068},
		{"REWARD",0},
		{"SHOP_INFO",131068},
		{"SHOP_PRODUCTS",131068},
		{"SHOP_SALES",131068},
		{"SKILL_LEVEL",0},
		{"STONE_NEWS",131068},
		{"STONE_NEWS_RANKING_REWARD",0},
		{"TT_BT",131068},
		{"TT_SYSTEM",131068},
		{"TT_UI",131068},
		{"USERSTATE_CHECK",0},
		{"VENDINGMACHINE",0},
		{"VENDINGMACHINEGRADE",0},
		{"VENDINGMACHINESEARCH",0},
		{"VENDINGMACHINE_INFO",0},
		{"VIP_EXPLAIN",131068},
		{"VIP_LEVEL",0},
		{"VOICELIST_BT",0},
		{"AFFECT_TYPE",1},
		{"AI",1},
		{"AVATAR_LEVEL",1},
		{"AVATAR_RARITY",1},
		{"BATTLE_DEFINE",1},
		{"BINDING",1},
		{"CONDITION",1},
		{"ELEMENTAL",131069},
		{"ELEMENTAL_RELATION",1},
		{"EQUIPMENT_OPTION",131069},
		{"EQUIPMENT_SET",131069},
		{"GLOBAL_DEFINE",1},
		{"ITEM_AFFECT",131069},
		{"ITEM_AI_AFFECT",1},
		{"ITEM_AVATAR",131069},
		{"ITEM_DECORATION",1},
		{"ITEM_EQUIPMENT",131069},
		{"ITEM_PASSIVE",131069},
		{"ITEM_PET_BASE",131069},
		{"ITEM_PET_ESSENCE",1},
		{"ITEM_SEQUENCE",1},
		{"ITEM_SKILL",131069},
		{"ITEM_TROOPS",1},
		{"NOMINATE_SELECT",1},
		{"PERSONALITY",131069},
		{"PET_CAPTURE",1},
		{"PET_EVOLUTION",1},
		{"PET_LOYALTY",1},
		{"PET_RARITY",1},
		{"PET_REVIVAL",1},
		{"PET_REVIVAL_CORRECTION",1},
		{"TARGETING",1},
		{"TOTEM_LEVEL",1},
		{"TOTEM_LIST",131069}
    };

	static readonly FixedSizedQueue<string> LogQueue = new FixedSizedQueue<string> (10);

    private static Dictionary<string, int> _sheetNames;

    static CSV()
    {
        Init();
    }

    static void Init()
    {
        if (_initialized)
            return;

        _initialized = true;
		
        LogQueue.Clear();

        var itemType = CSVAdapter.GetType("ItemType");
        if (itemType == null)
        {
            throw new Exception("Can't Find Sheet Information : There isn't ItemType.cs");
        }

        var sheetName = CSVAdapter.GetType("SheetName");
        if (sheetName != null)
        {
            var sheetArray = Enum.GetValues(sheetName);
            if (sheetArray.Length < 1)
            {
                throw new Exception("Can't Find Sheet Information : SheetName is empty");
            }

            _sheetNames = new Dictionary<string, int>();
            _table = new CSVSheet[sheetArray.Length];
            _sheetInfo = new SheetInfo[_table.Length];
            for (var i = 0; i < sheetArray.Length; i++)
            {
                var sheet = sheetArray.GetValue(i);
                var sheetNameString = sheet.ToString();
                var sheetIndex = Convert.ToInt32(sheet);

                var records = new Dictionary<string, uint>();
                _sheetNames.Add(sheetNameString, sheetIndex);
                var isItem = Enum.IsDefined(itemType, sheetNameString);
                try
                {
                    _table[sheetIndex] = new CSVSheet(Read(sheetNameString, LanguageUtility.GetLanguageCode()));
                }
                catch (Exception)
                {
                    _table[sheetIndex] = null;
                    continue;
                }

                for (var j = 0; j < _table[sheetIndex].Records.Length; j++)
                    records.Add(_table[sheetIndex].Records[j], (uint)(sheetIndex << SHEET_BIT | j));

                _sheetInfo[sheetIndex] = new SheetInfo
                {
                    isItem = isItem,
                    records = records,
                    sheetName = sheetNameString,
                    startIndex = _table[sheetIndex].StartIndex,
                    endIndex = _table[sheetIndex].EndIndex,
                    itemType = (_table[sheetIndex].StartIndex - _table[sheetIndex].StartIndex % 1000),
                    loaded = true,
                    locale = LanguageUtility.GetLanguageCode()
                };
            }
        }
        else
            throw new Exception("Can't Find Sheet Information : There isn't SheetName.cs");
    }

    static void InitSheet(int sheetNum, string sheetName)
    {
        if (sheetNum < 0 || _sheetInfo == null || _sheetInfo.Length < sheetNum)
            return;

        int sheetIndex = sheetNum;
        var info = _sheetInfo[sheetIndex];
        if (info == null)
            return;

        try
        {
            _table[sheetIndex] = new CSVSheet(Read(sheetName, info.locale));
        }
        catch (Exception)
        {
            _table[sheetIndex] = null;
            return;
        }

        _sheetInfo[sheetIndex] = new SheetInfo
        {
            isItem = info.isItem,
            records = info.records,
            sheetName = info.sheetName,
            startIndex = _table[sheetIndex].StartIndex,
            endIndex = _table[sheetIndex].EndIndex,
            itemType = (info.itemType),
            loaded = info.loaded,
            locale = info.locale
        };
    }

    public static CSVSheet[] Table
    {
        get
        {
            if (_table == null)
            {
                Init();
            }
            return _table;
        }
    }

    public static SheetInfo[] SheetInfoTable
    {
        get { return _sheetInfo; }
    }

    static bool _ParseRecord(uint record, out uint sheetNum, out uint columnNum)
    {
        sheetNum = record >> SHEET_BIT; //상위 16비트가 시트번호
        columnNum = record & 0xFFFF; //하위 16비트가 컬럼번호

        if (Table != null)
        {
            if (Table[sheetNum] == null)
                Load((int)sheetNum, _sheetInfo[sheetNum].sheetName); //로딩되지 않은 시트일 경우 자동으로 로드
            else
                return true; //로딩 시트같은 경우 로딩된 정보에서 text 찾아오기
            if (Table[sheetNum] == null)
            {
#if UNITY_EDITOR || UNITY_STANDALONE
                if (Table[sheetNum] == null)
                    throw new Exception(string.Format("There isn't CSV Index [{0}][{1}] record.", sheetNum, columnNum));
#else
                return false;
#endif
            }
        }

        return true;
    }

    public static int GetMaxRow(int sheetNum)
    {
        if (sheetNum >= 0 && sheetNum < Table.Length && Table[sheetNum] != null)
            return Table[sheetNum].GetRow();
        return 0;
    }

    public static int GetMaxRow(string sheetName)
    {
        int sheetIndex;
        if (_sheetNames.TryGetValue(sheetName, out sheetIndex))
            return GetMaxRow(sheetIndex);
        return 0;
    }

    public static List<int> GetIds(int sheetNum)
    {
        if (sheetNum >= 0 && sheetNum < Table.Length && Table[sheetNum] != null)
            return Table[sheetNum].GetIdList();
        return new List<int>();
    }

    public static bool IsDefined(int sheetNum, string recordName)
    {
        if (sheetNum >= 0
            && sheetNum < _sheetInfo.Length
            && _sheetInfo[sheetNum] != null
            && _sheetInfo[sheetNum].records != null
            && _sheetInfo[sheetNum].records.ContainsKey(recordName))
            return true;
        return false;
    }

    public static bool IsDefined(string sheetName, string recordName)
    {
        if (!string.IsNullOrEmpty(sheetName)
            && !string.IsNullOrEmpty(recordName)
            && _sheetNames != null
            && _sheetNames.ContainsKey(sheetName))
        {
            var sheetNum = _sheetNames[sheetName];
            if (_sheetInfo[sheetNum] != null
            && _sheetInfo[sheetNum].records != null
            && _sheetInfo[sheetNum].records.ContainsKey(recordName))
                return true;
        }
        return false;
    }

    public static uint GetRecordNumByName(string sheetName, string recordName)
    {
        if (IsDefined(sheetName, recordName))
            return _sheetInfo[_sheetNames[sheetName]].records[recordName];
        return 0;
    }

    public static uint GetRecordNumBySheet(int sheetNum, string recordName)
    {
        if (sheetNum >= 0
            && sheetNum < _sheetInfo.Length
            && !string.IsNullOrEmpty(recordName)
            && _sheetInfo[sheetNum] != null
            && _sheetInfo[sheetNum].records != null
            && _sheetInfo[sheetNum].records.ContainsKey(recordName))
            return _sheetInfo[sheetNum].records[recordName];
        return 0;
    }

    public static uint[] GetRecordNums(int sheetNum)
    {
        if (sheetNum >= 0 && sheetNum < _sheetInfo.Length && _sheetInfo[sheetNum] != null && _sheetInfo[sheetNum].records != null)
            return _sheetInfo[sheetNum].records.Values.ToArray();
        return new uint[0];
    }

    public static string ConvertRecordToString(uint recordNum)
    {
        uint sheetNum;
        uint columnNum;
        if (!_ParseRecord(recordNum, out sheetNum, out columnNum))
            return string.Empty;
        return _table[sheetNum].Records[columnNum];
    }

    public static T Get<T>(int id, uint record)
    {
        uint sheetNum;
        uint columnNum;
        if (!_ParseRecord(record, out sheetNum, out columnNum))
            return default(T);
        return Table[sheetNum].Get<T>(columnNum, id);
    }


    public static Dictionary<int, T> GetColumn<T>(uint record)
    {
        uint sheetNum;
        uint columnNum;
        if (!_ParseRecord(record, out sheetNum, out columnNum))
            return new Dictionary<int, T>();
        return Table[sheetNum].GetColumn<T>(columnNum);
    }

    public static Dictionary<int, int> GetColumnInt(uint record)
    {
        return GetColumn<int>(record);
    }

    public static Dictionary<int, float> GetColumnFloat(uint record)
    {
        return GetColumn<float>(record);
    }

    public static Dictionary<int, string> GetColumnString(uint record)
    {
        return GetColumn<string>(record);
    }

    public static Dictionary<int, int[]> GetColumnInts(uint record)
    {
        return GetColumn<int[]>(record);
    }

    public static Dictionary<int, float[]> GetColumnFloats(uint record)
    {
        return GetColumn<float[]>(record);
    }

    public static Dictionary<int, string[]> GetColumnStrings(uint record)
    {
        return GetColumn<string[]>(record);
    }

    public static Dictionary<int, T> GetSheet<T>(int sheetNum)
    {
        if (sheetNum >= 0 && sheetNum < Table.Length)
            return Table[sheetNum].GetSheet<T>();
        return new Dictionary<int, T>();
    }

    public static int GetInt(int id, uint record)
    {
        uint sheetNum;
        uint columnNum;
        if (!_ParseRecord(record, out sheetNum, out columnNum))
            return 0;
        return Table[sheetNum].GetInt(columnNum, id);
    }

    public static float GetFloat(int id, uint record)
    {
        uint sheetNum;
        uint columnNum;
        if (!_ParseRecord(record, out sheetNum, out columnNum))
            return 0;
        return (float)(Table[sheetNum].GetDouble(columnNum, id));
    }

    public static double GetDouble(int id, uint record)
    {
        uint sheetNum;
        uint columnNum;
        if (!_ParseRecord(record, out sheetNum, out columnNum))
            return 0;
        return Table[sheetNum].GetDouble(columnNum, id);
    }

    public static string GetString(int id, uint record)
    {
        uint sheetNum;
        uint columnNum;
        if (!_ParseRecord(record, out sheetNum, out columnNum))
            return string.Empty;
        return Table[sheetNum].GetString(columnNum, id);
    }

    public static int[] GetInts(int id, uint record)
    {
        uint sheetNum;
        uint columnNum;
        if (!_ParseRecord(record, out sheetNum, out columnNum))
            return new int[0];
        return Table[sheetNum].GetArrayInt(columnNum, id);
    }

    public static float[] GetFloats(int id, uint record)
    {
        uint sheetNum;
        uint columnNum;
        if (!_ParseRecord(record, out sheetNum, out columnNum))
            return new float[0];
        return Table[sheetNum].GetArrayFloat(columnNum, id);
    }

    public static double[] GetDoubles(int id, uint record)
    {
        uint sheetNum;
        uint columnNum;
        if (!_ParseRecord(record, out sheetNum, out columnNum))
            return new double[0];
        return Table[sheetNum].GetArrayDouble(columnNum, id);
    }

    public static string[] GetStrings(int id, uint record)
    {
        uint sheetNum;
        uint columnNum;
        if (!_ParseRecord(record, out sheetNum, out columnNum))
            return new string[0];
        return Table[sheetNum].GetArrayString(columnNum, id);
    }

    public static uint GetSheetNumber(uint record)
    {
        var sheetNum = record >> SHEET_BIT;

        if (Table != null && Table[sheetNum] == null && _sheetInfo[sheetNum] != null) // null 이아니고 로딩이안된 시트일경우
            Load((int)sheetNum, _sheetInfo[sheetNum].sheetName);

        if (Table[sheetNum] == null)
        {
#if UNITY_EDITOR || UNITY_STANDALONE
            throw new Exception("SheetNum is wrong");
#endif
        }
        return sheetNum;
    }

    public static void Load()
    {
        var curLocale = LanguageUtility.GetLanguageCode();
        for (var i = 0; i < _sheetInfo.Length; i++)
            if ((_sheetInfo[i] != null) && (!Application.isPlaying || !_sheetInfo[i].loaded || _sheetInfo[i].locale != curLocale))
                Load(i, _sheetInfo[i].sheetName);
    }

    public static void Load(int sheetNum)
    {
        if (sheetNum >= 0)
            Load(sheetNum, _sheetInfo[sheetNum].sheetName);
    }

    public static void LoadIndexUpdate(int sheetNum)
    {
        if (sheetNum >= 0)
            InitSheet(sheetNum, _sheetInfo[sheetNum].sheetName);
    }

    static void Load(int sheetNum, string sheetName)
    {
        var curLocale = LanguageUtility.GetLanguageCode();
        var bytes = Read(sheetName, curLocale);
        if (bytes != null)
        {
            Table[sheetNum] = new CSVSheet(bytes);
            _sheetInfo[sheetNum].loaded = true;
            _sheetInfo[sheetNum].locale = curLocale;
        }
    }

    static byte[] Read(string sheetName, LanguageCode locale)
    {
        if (Application.isPlaying)
        {
            string strLocale =
                LocaleSheetInfo.ContainsKey(sheetName) && (LocaleSheetInfo[sheetName] & 1) != 0
                ? "BattleModule/CSV_"
                : "CSV_";
            string strLocalePartial =
                LocaleSheetInfo.ContainsKey(sheetName) &&
                    (LocaleSheetInfo[sheetName] & 1 << (int)locale + 1) != 0
                ? "_" + locale
                : string.Empty;

            var textAsset = CSVAdapter.ResourceLoader(strLocale + sheetName + strLocalePartial + EXTENSION);
            if (textAsset != null)
                return textAsset.bytes;

        }
        else
        {
            var path = Application.dataPath + "/Packages/CSV";

            var files = Directory.GetFiles(path, "CSV_" + sheetName + "_" + locale + EXTENSION, SearchOption.AllDirectories);
            if (files.Length > 0)
                return System.IO.File.ReadAllBytes(files[0]);

            files = Directory.GetFiles(path, "CSV_" + sheetName + EXTENSION, SearchOption.AllDirectories);
            if (files.Length > 0)
                return System.IO.File.ReadAllBytes(files[0]);
        }
        return null;
    }

    public static void Unload(int sheetNum)
    {
        if (sheetNum >= 0 && sheetNum < Table.Length)
        {
            Table[sheetNum] = null;
            _sheetInfo[sheetNum].loaded = false;
        }
    }

    public static void Unload()
    {
        for (var i = 0; i < _table.Length; i++)
        {
            _table[i] = null;
            if (_sheetInfo != null && _sheetInfo[i] != null)
                _sheetInfo[i].loaded = false;
        }
        System.GC.Collect();
    }

    public static int GetItemType(int id)
    {
        foreach (var sheetInfo in _sheetInfo)
            if (sheetInfo != null && sheetInfo.isItem && sheetInfo.startIndex <= id && sheetInfo.endIndex >= id)
                return sheetInfo.itemType;
        return 0;
    }

    public static int GetItemTypeSheetNumber(int id)
    {
        for (var i = 0; i < _sheetInfo.Length; i++)
            if (_sheetInfo[i] != null && _sheetInfo[i].isItem && _sheetInfo[i].startIndex <= id && _sheetInfo[i].endIndex >= id)
                return i;
        return 0;
    }

    public enum CSVType
    {
        Total,
        BattleModule
    }

    public static long GetCheckSum(CSVType type = CSVType.Total)
    {
        var sheetName = CSVAdapter.GetType("SheetName");

        if (sheetName != null)
        {
            var sheetArray = Enum.GetValues(sheetName);
            if (sheetArray.Length > 0)
            {
                long checkSum = 0;

                for (var i = 0; i < sheetArray.Length; i++)
                {
                    var sheetNum = GetSheetNumber((uint)(i << SHEET_BIT | 0));
                    if (sheetNum >= 0 && Table[sheetNum] != null)
                        checkSum = Table[sheetNum].CheckSum.Where(t =>
                            (int)type == 0 || LocaleSheetInfo.ContainsKey(Table[sheetNum].SheetName) && (LocaleSheetInfo[Table[sheetNum].SheetName] & 1) != 0)
                            .Aggregate(checkSum, (current, t) => current + t);
                }

                return checkSum;
            }
        }

        return 0;
    }

	[System.Diagnostics.Conditional("SA_DEV_DEBUG")]
    public static void Log(string message)
    {
        if (LogQueue.Contains(message))
            return;
		
        LogQueue.Enqueue(message);
        Debug.Log(message);
    }
	
	[System.Diagnostics.Conditional("SA_DEV_DEBUG")]
    public static void LogWarning(string message)
    {
        if (LogQueue.Contains(message))
            return;

        LogQueue.Enqueue(message);
        Debug.LogWarning(message);
    }

    [System.Diagnostics.Conditional("SA_DEV_DEBUG")]
    public static void LogError(string message)
    {
        if (LogQueue.Contains(message))
            return;

        LogQueue.Enqueue(message);
        Debug.LogError(message);
    }

	[System.Diagnostics.Conditional("SA_DEV_DEBUG")]
    public static void LogClear()
    {
        LogQueue.Clear();
    }

    public class SheetInfo
    {
        public bool isItem;
        public Dictionary<string, uint> records;
        public string sheetName;
        public int startIndex;
        public int endIndex;
        public int itemType; // for itemInfo : equipment, material...
        public bool loaded;
        public LanguageCode locale;
    }

}
