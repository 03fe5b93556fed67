/*
 * Loads data sheets stored as .bytes assets and serves typed lookups of one record's value by row
 * id. The static constructor fills LocaleSheetInfo with per-sheet bit flags and then runs Init,
 * which reflects over the SheetName and ItemType enums to build three structures indexed by each
 * sheet enum's integer value: the parsed CSVSheet, its SheetInfo, and a map from sheet and record
 * enum values to that index. Each lookup method resolves its enum through GetSheetNumber, which
 * reloads an unloaded sheet on demand and returns -1 on failure, so lookups then fall back to
 * zero, empty or default values. In play mode files come through CSVAdapter.ResourceLoader with a
 * prefix and locale suffix chosen from the flags; outside play mode they are read from disk under
 * the Packages/CSV folder. Load, Unload and GetCheckSum work over the same arrays, and the symbol
 * defined here keeps this file's Conditional log calls compiled in.
 */
#define SA_DEV_LOG

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class CSV
{
    /// <summary>
    /// Bit flags tested against LocaleSheetInfo values; Total is the zero value and makes
    /// GetCheckSum include every sheet.
    /// </summary>
    public enum CSVType
    {
        Total = 0,
        /// <summary>
        /// Bit 0 of a sheet's LocaleSheetInfo value; when set, Read loads the sheet from the
        /// BattleModule/ folder, and GetCheckSum(BattleModule) counts only sheets with this bit.
        /// </summary>
        BattleModule = 1 << 0,
    }

    public const string EXTENSION = ".bytes";

    //-------------------------------------------------
    // traiter을 이용한 Sheet 접근
    //-------------------------------------------------

    public class SheetInfo
    {
        /// <summary>
        /// True when the ItemType enum defines a name equal to this sheet's name; only such sheets
        /// are searched by GetItemType and GetItemTypeSheetNumber.
        /// </summary>
        public bool isItem;
        /// <summary>
        /// Maps each record name of the sheet's own enum to its enum value.
        /// </summary>
        public Dictionary<string, Enum> records;
        public string sheetName;
        public int startIndex;
        public int endIndex;
        /// <summary>
        /// StartIndex rounded down to a multiple of 1000, so a StartIndex of 12345 gives 12000.
        /// </summary>
        public int itemType;
        /// <summary>
        /// Cleared by Unload and set again by a successful Load; Load() uses it with locale to
        /// decide which sheets to reread in play mode.
        /// </summary>
        public bool loaded;
        public LanguageCode locale;
    }

    /// <summary>
    /// The next three fields are indexed by the integer value of a SheetName enum member, so those
    /// values must lie in 0 to Length-1.
    /// </summary>
    static CSVSheet[] _table;
    static SheetInfo[] _sheetInfo;
    /// <summary>
    /// Keys are both SheetName values and every record enum value of each sheet, all pointing to
    /// the same sheet index; Enum keys of different enum types stay distinct even with equal
    /// numbers.
    /// </summary>
    static Dictionary<Enum, int> _sheetNum;
    static bool _initialized;

    static CSV()
    {
        _table = null;
        _sheetInfo = null;
        _sheetNum = null;
        _initialized = false;		
        // Must be filled before Init, because Init calls Read, and Read indexes this dictionary by
        // sheet name in play mode.
        LocaleSheetInfo = new Dictionary<string, int>();
        LocaleSheetInfo.Add("ACCOUNT_LEVEL",0);
        LocaleSheetInfo.Add("ATTENDANCE",65532);
        LocaleSheetInfo.Add("CASH_POLICY",0);
        LocaleSheetInfo.Add("CASH_PRODUCTS",65532);
        LocaleSheetInfo.Add("CASH_SHOP_INFO",65532);
        LocaleSheetInfo.Add("CASH_SHOP_PRODUCTS",65532);
        LocaleSheetInfo.Add("CASH_SHOP_SALES",65532);
        LocaleSheetInfo.Add("CHALLENGE_GATE",65532);
        LocaleSheetInfo.Add("COMMON_SCHEDULE",0);
        LocaleSheetInfo.Add("COMPOUND_LIST",0);
        LocaleSheetInfo.Add("DAILY_QUEST_REWARD",0);
        LocaleSheetInfo.Add("GROWTH_DISTRIBUTION",0);
        LocaleSheetInfo.Add("GUILD_ATTENDANCE",65532);
        LocaleSheetInfo.Add("GUILD_DEFINE",0);
        LocaleSheetInfo.Add("GUILD_EMBLEM",65532);
        LocaleSheetInfo.Add("GUILD_FACILITY",65532);
        LocaleSheetInfo.Add("GUILD_POINT",65532);
        LocaleSheetInfo.Add("GUILD_RAID",65532);
        LocaleSheetInfo.Add("GUILD_RAID_RANKREWARD",0);
        LocaleSheetInfo.Add("GUILD_RANKING",65532);
        LocaleSheetInfo.Add("GUILD_RIGHT",65532);
        LocaleSheetInfo.Add("HOT_TIME_SCHEDULE",65532);
        LocaleSheetInfo.Add("HOT_WEEK_SCHEDULE",65532);
        LocaleSheetInfo.Add("INVENTORY_POLICY",0);
        LocaleSheetInfo.Add("ITEM_AWAKENING_STONE",65532);
        LocaleSheetInfo.Add("ITEM_CHALLENGE",65532);
        LocaleSheetInfo.Add("ITEM_CHAPTERMAP",65532);
        LocaleSheetInfo.Add("ITEM_CONSUMABLE",65532);
        LocaleSheetInfo.Add("ITEM_DAY_DUNGEON",65532);
        LocaleSheetInfo.Add("ITEM_DIALOG_TABLE",65532);
        LocaleSheetInfo.Add("ITEM_EQUIPMENT_CRAFT",65532);
        LocaleSheetInfo.Add("ITEM_FARM",65532);
        LocaleSheetInfo.Add("ITEM_GRADE_TITLE",65532);
        LocaleSheetInfo.Add("ITEM_JEWEL",65532);
        LocaleSheetInfo.Add("ITEM_LOCALMAP",65532);
        LocaleSheetInfo.Add("ITEM_MAIL_PRODUCTS",65532);
        LocaleSheetInfo.Add("ITEM_NAVIGATION",65532);
        LocaleSheetInfo.Add("ITEM_NONE",65532);
        LocaleSheetInfo.Add("ITEM_PET_PIECE",65532);
        LocaleSheetInfo.Add("ITEM_POINT",65532);
        LocaleSheetInfo.Add("ITEM_POTION",65532);
        LocaleSheetInfo.Add("ITEM_STAGE",65532);
        LocaleSheetInfo.Add("ITEM_TREASURE_BOX",65532);
        LocaleSheetInfo.Add("LOADING_IMAGE",65532);
        LocaleSheetInfo.Add("LOADING_TOOLTIP",65532);
        LocaleSheetInfo.Add("MAIL_FORM",65532);
        LocaleSheetInfo.Add("MAIL_POLICY",65532);
        LocaleSheetInfo.Add("NICKNAME",0);
        LocaleSheetInfo.Add("NOTICE_POLICY",65532);
        LocaleSheetInfo.Add("PARTYPVE_DEFINE",0);
        LocaleSheetInfo.Add("PARTYPVE_STAGE",65532);
        LocaleSheetInfo.Add("PET_AWAKENING",0);
        LocaleSheetInfo.Add("PET_BOARD",65532);
        LocaleSheetInfo.Add("PET_BOOK",0);
        LocaleSheetInfo.Add("PET_LEVEL",0);
        LocaleSheetInfo.Add("PET_RECOMMEND",0);
        LocaleSheetInfo.Add("PUSH_POLICY",65532);
        LocaleSheetInfo.Add("PVP_DAILY",0);
        LocaleSheetInfo.Add("PVP_DAILY_REWARD",0);
        LocaleSheetInfo.Add("PVP_INSIGNIA",65532);
        LocaleSheetInfo.Add("PVP_WEEKLY",0);
        LocaleSheetInfo.Add("PVP_WEEKLY_REWARD",0);
        LocaleSheetInfo.Add("RAID_DAILY",0);
        LocaleSheetInfo.Add("RAID_OPEN_PROBABILITY",0);
        LocaleSheetInfo.Add("RAID_REP_REWARD",0);
        LocaleSheetInfo.Add("RAID_WEEKLY",0);
        LocaleSheetInfo.Add("REGIONINFO_TB",0);
        LocaleSheetInfo.Add("RESEARCH_HELP",65532);
        LocaleSheetInfo.Add("REWARD",0);
        LocaleSheetInfo.Add("SHOP_INFO",65532);
        LocaleSheetInfo.Add("SHOP_PRODUCTS",65532);
        LocaleSheetInfo.Add("SHOP_SALES",65532);
        LocaleSheetInfo.Add("SKILL_LEVEL",0);
        LocaleSheetInfo.Add("STONE_NEWS",65532);
        LocaleSheetInfo.Add("STONE_NEWS_RANKING_REWARD",0);
        LocaleSheetInfo.Add("TT_BT",65532);
        LocaleSheetInfo.Add("TT_SYSTEM",65532);
        LocaleSheetInfo.Add("TT_UI",65532);
        LocaleSheetInfo.Add("VIP_EXPLAIN",65532);
        LocaleSheetInfo.Add("VIP_LEVEL",0);
        LocaleSheetInfo.Add("VOICELIST_BT",0);
        LocaleSheetInfo.Add("AFFECT_TYPE",1);
        LocaleSheetInfo.Add("AVATAR_LEVEL",1);
        LocaleSheetInfo.Add("AVATAR_RARITY",1);
        LocaleSheetInfo.Add("BINDING",1);
        LocaleSheetInfo.Add("CONDITION",1);
        LocaleSheetInfo.Add("ELEMENTAL",65533);
        LocaleSheetInfo.Add("ELEMENTAL_RELATION",1);
        LocaleSheetInfo.Add("EQUIPMENT_OPTION",65533);
        LocaleSheetInfo.Add("EQUIPMENT_SET",65533);
        LocaleSheetInfo.Add("GLOBAL_DEFINE",1);
        LocaleSheetInfo.Add("ITEM_AFFECT",65533);
        LocaleSheetInfo.Add("ITEM_AVATAR",65533);
        LocaleSheetInfo.Add("ITEM_DECORATION",1);
        LocaleSheetInfo.Add("ITEM_EQUIPMENT",65533);
        LocaleSheetInfo.Add("ITEM_PASSIVE",65533);
        LocaleSheetInfo.Add("ITEM_PET_BASE",65533);
        LocaleSheetInfo.Add("ITEM_SEQUENCE",1);
        LocaleSheetInfo.Add("ITEM_SKILL",65533);
        LocaleSheetInfo.Add("ITEM_TROOPS",1);
        LocaleSheetInfo.Add("NOMINATE_SELECT",1);
        LocaleSheetInfo.Add("PERSONALITY",65533);
        LocaleSheetInfo.Add("PET_CAPTURE",1);
        LocaleSheetInfo.Add("PET_EVOLUTION",1);
        LocaleSheetInfo.Add("PET_LOYALTY",1);
        LocaleSheetInfo.Add("PET_RARITY",1);
        LocaleSheetInfo.Add("PET_REVIVAL",1);
        LocaleSheetInfo.Add("TARGETING",1);

        Init();
    }

    // 시트정보가 갱신되면 호출해줘야 함
    static void Init()
    {
        // The flag is set before any lookup, so a later call does not repeat the setup even when
        // this one threw partway.
        if (_initialized)
            return;
        _initialized = true;
        // Looked up by name through CSVUtility, so the generated enums must exist under these
        // exact names.
        Type userEnumType = CSVUtility.GetType("ItemType");
        if (userEnumType == null)
            throw new Exception("Can't Find Sheet Information : There isn't ItemType.cs");

        Type sheetType = CSVUtility.GetType("SheetName");
        if (sheetType == null)
            throw new Exception("Can't Find Sheet Information : There isn't SheetName.cs");

        Array sheetArray = Enum.GetValues(sheetType);
        if (sheetArray.Length < 1)
            throw new Exception("Can't Find Sheet Information : SheetName is empty");

        _sheetNum = new Dictionary<Enum, int>(sheetArray.Length);
        _table = new CSVSheet[sheetArray.Length];
        _sheetInfo = new SheetInfo[_table.Length];

        foreach (object sheet in sheetArray)
        {
            string enumname = sheet.ToString();
            // The enum's integer value becomes the array index for this sheet.
            int sheetnum = Convert.ToInt32(sheet);
            Type enumType = CSVUtility.GetType(enumname);
            // A sheet with no matching record enum is logged and skipped, leaving null entries in
            // _table and _sheetInfo that later loops check for.
            if (enumType == null)
            {
                LogError("Can't Find Enum Information : " + enumname);
                continue;
            }

            Array enumArray = Enum.GetValues(enumType);
            Dictionary<string, Enum> record = new Dictionary<string, Enum>(enumArray.Length);
            bool isItem = Enum.IsDefined(userEnumType, enumname);
            foreach (Enum e in enumArray)
                record.Add(e.ToString(), e);

            // Parsed with the current language; in play mode the file name also depends on this
            // sheet's flags.
            _table[sheetnum] = new CSVSheet(Read(enumname, LanguageUtility.GetLanguageCode()));

            _sheetInfo[sheetnum] = new SheetInfo() {isItem = isItem, records = record, sheetName = enumname, startIndex = _table[sheetnum].StartIndex, endIndex = _table[sheetnum].EndIndex, itemType = _table[sheetnum].StartIndex - (_table[sheetnum].StartIndex) % 1000, loaded = true, locale = LanguageUtility.GetLanguageCode() };
            // Registering the sheet value and each record value lets both kinds of Enum resolve
            // through GetSheetNumber; Dictionary.Add throws on a key already present.
            _sheetNum.Add((Enum) sheet, sheetnum);
            foreach (object enumObject in enumArray)
                _sheetNum.Add((Enum) enumObject, sheetnum);
        }
    }

    /// <summary>
    /// CSV Sheet 테이블
    /// </summary>
    public static CSVSheet[] Table
    {
        get
        {
            // Init returns at once after its first run, so this only helps before static setup has
            // happened.
            if (_table == null)
                Init();

            return _table;
        }
    }

    /// <summary>
    /// Sheet 정보 테이블
    /// </summary>
    public static SheetInfo[] SheetInfoTable
    {
        // Unlike Table, this does not trigger Init.
        get { return _sheetInfo; }
    }

    /// <summary>
    /// Maps sheet name to bit flags read by Read and GetCheckSum; bit 0 is CSVType.BattleModule and
    /// bit (locale + 1) selects a locale-specific file.
    /// </summary>
    public static Dictionary<string, int> LocaleSheetInfo;

    /// <summary>
    /// record에 해당하는 T 타입으로 리턴
    /// </summary>
    public static T Get<T>(int id, Enum record)
    {
        // Returns default(T) when the enum is not registered or the sheet cannot be loaded.
        int sheetNum = GetSheetNumber(record);
        if (sheetNum >= 0)
            return Table[sheetNum].Get<T>(record, id);
        return default(T);
    }

    /// <summary>
    /// record에 해당하는 Int로 리턴
    /// </summary>
    public static int GetInt(int id, Enum record)
    {
        int sheetNum = GetSheetNumber(record);
        if (sheetNum >= 0)
            return Table[sheetNum].GetInt(record, id);
        return 0;
    }

    /// <summary>
    /// record에 해당하는 Float로 리턴
    /// </summary>
    public static float GetFloat(int id, Enum record)
    {
        int sheetNum = GetSheetNumber(record);
        // The sheet stores the value as double; it is narrowed to float here.
        if (sheetNum >= 0)
            return (float) Table[sheetNum].GetDouble(record, id);
        return 0;
    }

    /// <summary>
    /// record에 해당하는 Double로 리턴
    /// </summary>
    public static double GetDouble(int id, Enum record)
    {
        int sheetNum = GetSheetNumber(record);
        if (sheetNum >= 0)
            return Table[sheetNum].GetDouble(record, id);
        return 0;
    }

    /// <summary>
    /// record에 해당하는 String으로 리턴
    /// </summary>
    public static string GetString(int id, Enum record)
    {
        int sheetNum = GetSheetNumber(record);
        if (sheetNum >= 0)
            return Table[sheetNum].GetString(record, id);
        return string.Empty;
    }

    /// <summary>
    /// record에 해당하는 int[]로 리턴, 사용방법: string{0,0,0} or string{[0]=0,[1]=0,[2]=0}
    /// </summary>
    public static int[] GetInts(int id, Enum record)
    {
        int sheetNum = GetSheetNumber(record);
        if (sheetNum >= 0)
            return Table[sheetNum].GetArrayInt(record, id);
        // Each miss returns a new empty array, so callers may modify the result without affecting
        // later calls.
        return new int[0];
    }

    /// <summary>
    /// record에 해당하는 Float[]로 리턴
    /// </summary>
    public static float[] GetFloats(int id, Enum record)
    {
        int sheetNum = GetSheetNumber(record);
        if (sheetNum >= 0)
            return Table[sheetNum].GetArrayFloat(record, id);
        return new float[0];
    }

    /// <summary>
    /// record에 해당하는 Double[]로 리턴
    /// </summary>
    public static double[] GetDoubles(int id, Enum record)
    {
        int sheetNum = GetSheetNumber(record);
        if (sheetNum >= 0)
            return Table[sheetNum].GetArrayDouble(record, id);
        return new double[0];
    }

    /// <summary>
    /// record에 해당하는 String[]로 리턴
    /// </summary>
    public static string[] GetStrings(int id, Enum record)
    {
        int sheetNum = GetSheetNumber(record);
        if (sheetNum >= 0)
            return Table[sheetNum].GetArrayString(record, id);
        return new string[0];
    }

    /// <summary>
    /// record에 해당하는 Dictionary<int, T>로 리턴
    /// </summary>
    public static Dictionary<int, T> GetColumn<T>(Enum record)
    {
        int sheetNum = GetSheetNumber(record);
        if (sheetNum >= 0)
            return Table[sheetNum].GetColumn<T>(record);
        // A fresh empty dictionary is returned on a miss rather than null.
        return new Dictionary<int, T>();
    }

    /// <summary>
    /// record에 해당하는 Dictionary<int, int>로 리턴
    /// </summary>
    public static Dictionary<int, int> GetColumnInt(Enum record)
    {
        // These typed wrappers only fix T; all lookup and fallback behaviour is in GetColumn.
        return GetColumn<int>(record);
    }

    /// <summary>
    /// record에 해당하는 Dictionary<int, float>로 리턴
    /// </summary>
    public static Dictionary<int, float> GetColumnFloat(Enum record)
    {
        return GetColumn<float>(record);
    }


    /// <summary>
    /// record에 해당하는 Dictionary<int, string>로 리턴
    /// </summary>
    public static Dictionary<int, string> GetColumnString(Enum record)
    {
        return GetColumn<string>(record);
    }

    /// <summary>
    /// record에 해당하는 Dictionary<int, int[]>로 리턴
    /// </summary>
    public static Dictionary<int, int[]> GetColumnInts(Enum record)
    {
        return GetColumn<int[]>(record);
    }

    /// <summary>
    /// record에 해당하는 Dictionary<int, float[]>로 리턴
    /// </summary>
    public static Dictionary<int, float[]> GetColumnFloats(Enum record)
    {
        return GetColumn<float[]>(record);
    }

    /// <summary>
    /// record에 해당하는 Dictionary<int, string[]>로 리턴
    /// </summary>
    public static Dictionary<int, string[]> GetColumnStrings(Enum record)
    {
        return GetColumn<string[]>(record);
    }

    /// <summary>
    /// Sheet 전체 리턴
    /// </summary>
    /// <param name="sheet">CSV의 이름</param>
    public static Dictionary<int, T> GetSheet<T>(Enum sheet)
    {
        int sheetNum = GetSheetNumber(sheet);
        if (sheetNum >= 0)
            return Table[sheetNum].GetSheet<T>();
        return new Dictionary<int, T>();
    }

    /// <summary>
    /// Sheet의 Row의 총 갯수를 리턴
    /// </summary>
    /// <param name="sheet">CSV의 이름</param>
    public static int GetRow(Enum sheet)
    {
        int sheetNum = GetSheetNumber(sheet);
        // Returns 0 both for an empty sheet and for an unknown or unloadable one.
        if (sheetNum >= 0)
            return Table[sheetNum].GetRow();
        return 0;
    }

    /// <summary>
    /// Sheet의 ID 리스트를 리턴
    /// </summary>
    /// <param name="sheet">CSV의 이름</param>
    public static List<int> GetIds(Enum sheet)
    {
        int sheetNum = GetSheetNumber(sheet);
        if (sheetNum >= 0)
            return Table[sheetNum].GetIdList();
        return new List<int>();
    }

    public static bool IsExistID(Enum sheet, int id)
    {
        int sheetNum = GetSheetNumber(sheet);
        if (sheetNum >= 0)
            return Table[sheetNum].IsExistId(id);
        return false;
    }

    //-------------------------------------------------
    // 유틸
    //-------------------------------------------------
    public static int GetSheetNumber(Enum record)
    {
        int sheetNum;
        // A null record is rejected before the dictionary lookup, which would throw on a null key.
        if (record == null)
        {
            LogError("Enum Record is Null");
            return -1;
        }
        if (_sheetNum != null && _sheetNum.TryGetValue(record, out sheetNum))
        {
            // An entry nulled by Unload is reread here, so any lookup transparently reloads a
            // sheet.
            if (Table != null && Table[sheetNum] == null)
                Load(sheetNum, _sheetInfo[sheetNum].sheetName);
            // If the reload found no file the entry stays null and control falls through to the
            // error path.
            if (Table[sheetNum] != null)
                return sheetNum;
        }
        LogError("Can't Find Sheet Information from " + record.GetType() + "." + record);
        return -1;
    }


    /// <summary>
    /// 언어 설정이 바뀔경우 호출해 주어야 함(테이블을 다시 가져옴)
    /// </summary>
    public static void Load()
    {
        // Call this after the language changes so locale-specific sheets are reread.
        LanguageCode locale = LanguageUtility.GetLanguageCode();
        for (int i = 0; i < _sheetInfo.Length; i++)
            if (_sheetInfo[i] != null && (!Application.isPlaying || !_sheetInfo[i].loaded || _sheetInfo[i].locale != locale))
                Load(i, _sheetInfo[i].sheetName);
    }

    /// <summary>
    /// sheet 하나만 로드
    /// </summary>
    public static void Load(Enum sheet)
    {
        int sheetNum = GetSheetNumber(sheet);
        if (sheetNum >= 0)
            Load(sheetNum, _sheetInfo[sheetNum].sheetName);
    }

    private static void Load(int sheetNum, string sheetName)
    {
        LanguageCode locale = LanguageUtility.GetLanguageCode();
        byte[] bytes = Read(sheetName, locale);
        // When no file is found the previous table entry and its loaded and locale flags are left
        // as they were.
        if (bytes != null)
        {
            Table[sheetNum] = new CSVSheet(bytes);
            _sheetInfo[sheetNum].loaded = true;
            _sheetInfo[sheetNum].locale = locale;
        }
    }

    private static byte[] Read(string sheetName, LanguageCode locale)
    {
        if (Application.isPlaying)
        {
            string prefix;
            // This tests the sheet's BattleModule bit. A sheet name missing from LocaleSheetInfo
            // throws KeyNotFoundException here.
            if ((LocaleSheetInfo[sheetName] & (int)CSVType.BattleModule) != 0)
            {
                prefix = "BattleModule/CSV_";
            }
            else
            {
                prefix = "CSV_";
            }

            string postfix;
            // Addition binds tighter than the shift, so this tests bit (locale + 1): with a locale
            // value of 2 it checks bit 3, mask 8, and a set bit appends "_" plus the locale name.
            if ((LocaleSheetInfo[sheetName] & 1 << (int)locale + 1) != 0)
            {
                postfix = "_" + locale;
            }
            else
            {
                postfix = string.Empty;
            }
            // The requested name keeps its .bytes extension, for example "CSV_" + sheetName +
            // ".bytes", and the registered loader decides how to resolve it.
            TextAsset textAsset = CSVAdapter.ResourceLoader(prefix + sheetName + postfix + EXTENSION);
            if (textAsset != null)
                return textAsset.bytes;
        }
        else
        {
            // The editor path ignores LocaleSheetInfo: it searches the folder tree for the locale
            // file first, then the plain file, and takes the first match; Directory.GetFiles
            // throws if the folder is missing.
            string[] files = Directory.GetFiles(Application.dataPath + "/Packages/CSV", "CSV_" + sheetName + "_" + locale + EXTENSION, SearchOption.AllDirectories);
            if (files.Length > 0)
                return File.ReadAllBytes(files[0]);

            files = Directory.GetFiles(Application.dataPath + "/Packages/CSV", "CSV_" + sheetName + EXTENSION, SearchOption.AllDirectories);
            if (files.Length > 0)
                return File.ReadAllBytes(files[0]);
        }
        return null;
    }

    /// <summary>
    /// sheet 하나만 언로드
    /// </summary>
    public static void Unload(Enum sheet)
    {
        // Resolving through GetSheetNumber reloads a sheet that is already unloaded, so the entry
        // ends cleared either way.
        if (GetSheetNumber(sheet) >= 0)
            Unload(GetSheetNumber(sheet));
    }

    /// <summary>
    /// sheet 하나만 언로드
    /// </summary>
    public static void Unload(int sheetNum)
    {
        // Out-of-range numbers, including -1, are ignored.
        if (sheetNum >= 0 && sheetNum < Table.Length)
        {
            Table[sheetNum] = null;
            _sheetInfo[sheetNum].loaded = false;
        }
    }

    /// <summary>
    /// 모든 sheet 언로드
    /// </summary>
    public static void Unload()
    {
        for (int i = 0; i < _table.Length; i++)
        {
            _table[i] = null;
            if (_sheetInfo[i] != null)
                _sheetInfo[i].loaded = false;
        }
        // Dropping the references alone would leave the parsed data until the next collection;
        // forcing one frees it now.
        GC.Collect();
    }

    /// <summary>
    /// ItemType을 id를 통해 결정
    /// </summary>
    public static int GetItemType(int id)
    {
        // Linear scan with an inclusive range; the first item sheet whose range holds the id wins,
        // and 0 means no sheet matched.
        for (int i = 0; i < _sheetInfo.Length; i++)
            if (_sheetInfo[i] != null)
                if (_sheetInfo[i].isItem)
                    if (_sheetInfo[i].startIndex <= id && _sheetInfo[i].endIndex >= id)
                        return _sheetInfo[i].itemType;
        return 0;
    }

    public static int GetItemTypeSheetNumber(int id)
    {

        for (int i = 0; i < _sheetInfo.Length; i++)
            if (_sheetInfo[i] != null)
                if (_sheetInfo[i].isItem)
                    if (_sheetInfo[i].startIndex <= id && _sheetInfo[i].endIndex >= id)
                        return i;
        // After logging, 0 is returned, the same value as the index of sheet 0.
        LogError("Can't find sheet number from id: " + id);
        return 0;
    }

    /// <summary>
    /// make script + file.bytes = csvtool
    /// </summary>
    public static long GetCheckSum(CSVType type = CSVType.Total)
    {
        // Every sheet is resolved through GetSheetNumber, so computing a checksum loads all
        // unloaded sheets.
        Array sheetArray = Enum.GetValues(CSVUtility.GetType("SheetName"));
        if (sheetArray == null)
            return 0;
        long checksum = 0;
        for (int i = 0; i < sheetArray.Length; ++i)
        {
            int sheetnum = GetSheetNumber((Enum) sheetArray.GetValue(i));
            if (sheetnum >= 0)
                for (int j = 0; j < Table[sheetnum].CheckSum.Length; j++)
                {
                    // With BattleModule, only sheets whose LocaleSheetInfo value has bit 0 set are
                    // added; Total adds every sheet's values.
                    if (type == CSVType.Total || (LocaleSheetInfo[Table[sheetnum].SheetName] & (int)CSVType.BattleModule) != 0)
                    {
                        // Each element of the sheet's CheckSum array is summed into a long total.
                        checksum += Table[sheetnum].CheckSum[j];
                    }
                }
        }
        return checksum;
    }

    //-------------------------------------------------
    // Debug
    //-------------------------------------------------
    [Conditional("SA_DEV_LOG")]
    public static void Log(string message)
    {
        // These three helpers carry Conditional("SA_DEV_LOG"), so calls to them are removed from
        // any file compiled without that symbol.
        UnityEngine.Debug.Log(message);
    }

    [Conditional("SA_DEV_LOG")]
    public static void LogWarning(string message)
    {
        UnityEngine.Debug.LogWarning(message);
    }

    [Conditional("SA_DEV_LOG")]
    public static void LogError(string message)
    {
        UnityEngine.Debug.LogError(message);
    }
}
