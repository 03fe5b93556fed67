/*
 * Loads a binary sheet image into lookup tables and answers typed cell reads from them. The
 * constructor checks a magic header and an MD5 over everything after the first 30 bytes, then
 * fills the tables in stream order; after that every getter only reads them. A cell is found
 * through indexTable, whose key packs a record (column) enum value into the top 8 bits and a row
 * id into the low 24, and whose value packs a cell type into the top 4 bits and an index or inline
 * integer into the low 28. A miss inside the [min, max] id range gives an empty or zero value;
 * every other failure goes through ErrorCode, which logs and returns default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.IO;

public class CSVSheet {

    string sheetName;
    /// <summary>
    /// Column names in record-index order; GetSheet uses position i as the record part of the key
    /// and the name at i as the JSON property name.
    /// </summary>
    string[] records;
    DateTime dateTime;
    byte[] version;
    /// <summary>
    /// Inclusive row id range. An id inside it that has no cell reads as blank (zero, empty or
    /// default) instead of being reported as an error.
    /// </summary>
    int min, max;
    /// <summary>
    /// Maps (record &lt;&lt; 24) + id to (cellType | payload). For example record 2 and id 1005
    /// give key 0x020003ED; a value of 0x20000064 is an intValue cell holding 100, while 0x10000003
    /// points at stringArray[3].
    /// </summary>
    Dictionary<uint, uint> indexTable;
    /// <summary>
    /// One entry per Array cell, listing its element cells encoded the same way as indexTable
    /// values; the low 28 bits of an Array cell's value select the entry.
    /// </summary>
    uint[][] arrayIndexTable;
    
    /// <summary>
    /// Shared pools that number cells and text cells index into; many cells may point at the same
    /// slot.
    /// </summary>
    double[] doubleArray;
    string[] stringArray;
    byte[] checksum;

    /// <summary>
    /// Split a packed cell value: the high nibble is one of the CSVCellType codes, the low 28 bits
    /// are the payload (a pool index, an array entry or the integer itself).
    /// </summary>
    const uint TYPE_FILTER = 0xf0000000;
    const uint INDEX_FILTER = 0x0fffffff;
    /// <summary>
    /// Values line up with TYPE_FILTER so a masked value casts straight to this enum; a high nibble
    /// outside these five codes lands in the getters' default branches.
    /// </summary>
    public enum CSVCellType {
        number = 0x00000000,
        text = 0x10000000,
        intValue = 0x20000000,
        compressedText = 0x30000000,
        Array = 0x40000000,
    }

    /// <summary>
    /// Reads in fixed order: 'N2' magic, a DateTime in binary form, 4 version bytes, 16 MD5 bytes,
    /// then sheet name, record names, min, max, the index table, the array table, the doubles and
    /// the strings. Each table is preceded by its count, and strings use BinaryReader's
    /// length-prefixed format.
    /// </summary>
    public CSVSheet(byte[] bytes) {
        if (bytes == null) {
            throw new Exception("CSV Source Byte stream is empty");
        }
        MemoryStream ms = new MemoryStream(bytes);
        BinaryReader reader = new BinaryReader(ms);

        //header
        byte[] header = reader.ReadBytes(2);
        if (header[0] != 'N' || header[1] != '2') {
            throw new Exception("Wrong SheetData:" + this.sheetName);
        }
        // Eight bytes written by DateTime.ToBinary, exposed unchanged as LastDateTime.
        dateTime = DateTime.FromBinary(reader.ReadInt64());
        version = reader.ReadBytes(4);

        checksum = reader.ReadBytes(16);

        using (MD5 md5 = MD5.Create()) {
            // Offset 30 is the header size: 2 magic + 8 date + 4 version + 16 checksum bytes. The
            // hash therefore covers every byte from the sheet name to the end, and the check runs
            // before any of the body is parsed.
            byte[] hash = md5.ComputeHash(bytes, 30, bytes.Length - 30);
            if (!checksum.SequenceEqual(hash)) {
                throw new Exception("Wrong Checksum");
            }
        }
       
        // The reader is now at byte 30, where the hashed body begins.
        sheetName = reader.ReadString();

        int tmp = reader.ReadInt32();
        records = new string[tmp];
        for(int i=0; i<records.Length; i++) {
            records[i] = reader.ReadString();
        }

        min = reader.ReadInt32();
        max = reader.ReadInt32();

        tmp = reader.ReadInt32();
        // Add throws on a repeated key, so a stream carrying the same record/id pair twice is
        // rejected during loading.
        indexTable = new Dictionary<uint, uint>(tmp);
        for(int i=0; i<tmp; i++) {
            uint key = reader.ReadUInt32();
            uint val = reader.ReadUInt32();
            indexTable.Add(key, val);
        }

        tmp = reader.ReadInt32();
        arrayIndexTable = new uint[tmp][];
        for(int i=0; i<arrayIndexTable.Length; i++) {
            // Each array entry has its own length prefix, so arrays can differ in size and an
            // empty one is allowed.
            arrayIndexTable[i] = new uint[reader.ReadInt32()];
            for (int j = 0; j < arrayIndexTable[i].Length; j++) {
                arrayIndexTable[i][j] = reader.ReadUInt32();
            }
        }

        tmp = reader.ReadInt32();
        doubleArray = new double[tmp];
        for(int i = 0; i<doubleArray.Length; i++) {
            doubleArray[i] = reader.ReadDouble();
        }

        tmp = reader.ReadInt32();
        stringArray = new string[tmp];
        for(int i=0; i<stringArray.Length; i++) {
            stringArray[i] = reader.ReadString();
        }

        reader.Close();
        ms.Close();
    }    

    public string SheetName {
        get {
            return this.sheetName;
        }
    }

    public string[] Records {
        get {
            return this.records;
        }
    }
    
    public DateTime LastDateTime {
        get {
            return this.dateTime;
        }
    }
    
    public byte[] Version {
        get {
            return this.version;
        }
    }

    public byte[] CheckSum {
        get {
            return this.checksum;
        }
    }

    public int StartIndex {
        get {
            return this.min;
        }
    }

    public int EndIndex {
        get {
            return this.max;
        }
    }
    
    List<int> idList;
    /// <summary>
    /// ID列表是否存在
    /// </summary>
    /// <param name="id">ID.</param>
    public bool IsExistId(int id) {
        // Linear search over the cached id list, so each call costs time in proportion to the
        // number of rows.
        return GetIdList().Contains(id);
    }
    /// <summary>
    /// 目前可支援Bool、Int、UInt、Long、ULong、Float、Double、String、Array
    /// 取得資料
    /// </summary>
    /// <param name="sheetRecord">Sheet record.</param>
    /// <param name="id">Identifier.</param>
    public T Get<T>(Enum sheetRecord, int id) {
        // Convert.ToUInt32 accepts any enum underlying type, unlike the typed getters below. The
        // record value must fit in 8 bits and the id in 24, or the sum spills into the other
        // field: id 0x01000000 under record 0 would read record 1, id 0.
        uint key = ((Convert.ToUInt32(sheetRecord)) << 24) + (uint)id;
        uint val;
        Type type = typeof(T);
        bool isArray = type.IsArray;
        if (indexTable.TryGetValue(key, out val)) {
            uint index = val & INDEX_FILTER;
            CSVCellType valType = (CSVCellType)(val&TYPE_FILTER);

            // T and the cell must agree on being an array; a mismatch in either direction goes to
            // ErrorCode rather than being wrapped or unwrapped.
            if (isArray && valType == CSVCellType.Array) {
                Type elementType = type.GetElementType();

                // Elements convert one by one through Convert.ChangeType, which rounds: an int[]
                // read of a number element 2.7 gives 3, while GetArrayInt truncates it to 2. An
                // element with an unknown type code abandons the whole array.
                Array result = Array.CreateInstance(elementType, arrayIndexTable[index].Length);

                for (int i=0; i<result.Length; i++) {
                    switch ((CSVCellType)(arrayIndexTable[index][i]&TYPE_FILTER)) {
                        case CSVCellType.number:
                            result.SetValue(Convert.ChangeType(doubleArray[arrayIndexTable[index][i]&INDEX_FILTER], elementType), i);
                            break;
                        case CSVCellType.text:
                            result.SetValue(Convert.ChangeType(stringArray[arrayIndexTable[index][i]&INDEX_FILTER], elementType), i);
                            break;
                        case CSVCellType.intValue:
                            result.SetValue(Convert.ChangeType(arrayIndexTable[index][i]&INDEX_FILTER, elementType), i);
                            break;
                        case CSVCellType.compressedText:
                            result.SetValue(Convert.ChangeType(CompressionHelper.DecompressString(stringArray[arrayIndexTable[index][i]&INDEX_FILTER]), elementType), i);
                            break;
                        default:
                            return ErrorCode<T>(sheetRecord, id, typeof(T));
                    }
                }
                return (T)(object)result;   
            } else if (!isArray && valType != CSVCellType.Array) {
                switch (valType)  {
                    case CSVCellType.number:
                        return (T)Convert.ChangeType(doubleArray[index], type);
                    case CSVCellType.text:
                        return (T)Convert.ChangeType(stringArray[index], type);
                    case CSVCellType.intValue:
                        // An intValue cell keeps its value in the payload itself, so the masked
                        // index is the value.
                        return (T)Convert.ChangeType(index, type);
                    case CSVCellType.compressedText:
                        // Compressed text is decompressed on every read; nothing is cached.
                        return (T)Convert.ChangeType(CompressionHelper.DecompressString(stringArray[index]), type);
                    default:
                        return ErrorCode<T>(sheetRecord, id, typeof(T));
                }
            } else {
                return ErrorCode<T>(sheetRecord, id, typeof(T));
            }
        } else {
            // A missing cell inside [min, max] counts as a blank: default(T), which is null for
            // string and other reference types, or an empty array of the element type.
            if (id >= min && id <= max) {
                if (!isArray) {
                    return default(T);
                } else {
                    return (T)(object)Array.CreateInstance(type.GetElementType(), 0);
                }
            } else {
                return ErrorCode<T>(sheetRecord, id, typeof(T));
            }
        }
    }

    public int GetInt(Enum sheetRecord, int id) {
        // (int)(object) unboxes the enum as int, which only succeeds for int-backed enums; an enum
        // with any other underlying type throws InvalidCastException here, unlike Get<T>.
        uint key = ((uint)((int)(object)sheetRecord << 24)) + (uint)id;
        uint val;
        if (indexTable.TryGetValue(key, out val)) {
            switch ((CSVCellType)(val & TYPE_FILTER)) {
                case CSVCellType.number:
                    // Number cells truncate toward zero: 2.7 gives 2 and -2.7 gives -2. Text cells
                    // are never parsed and go to ErrorCode, which returns 0.
                    return (int)doubleArray[val & INDEX_FILTER];
                case CSVCellType.intValue:
                    return (int)(val & INDEX_FILTER);
                default:
                    return ErrorCode<int>(sheetRecord, id, typeof(int));
            }
        } else {
            if (id >= min && id <= max) {
                return default(int);
            } else {
                return ErrorCode<int>(sheetRecord, id, typeof(int));
            }
        }
    }

    public double GetDouble(Enum sheetRecord, int id) {
        uint key = ((uint)((int)(object)sheetRecord << 24)) + (uint)id;
        uint val;
        if (indexTable.TryGetValue(key, out val)) {
            switch ((CSVCellType)(val & TYPE_FILTER)) {
                case CSVCellType.number:
                    return doubleArray[val & INDEX_FILTER];
                case CSVCellType.intValue:
                    // The 28-bit payload widens to double exactly, so 0x20000064 returns 100.0.
                    return val & INDEX_FILTER;
                default:
                    return ErrorCode<double>(sheetRecord, id, typeof(double));
            }
        } else {
            if (id >= min && id <= max) {
                return default(double);
            } else {
                return ErrorCode<double>(sheetRecord, id, typeof(double));
            }
        }
    }

    public string GetString(Enum sheetRecord, int id) {
        uint key = ((uint)((int)(object)sheetRecord << 24)) + (uint)id;
        uint val;
        if (indexTable.TryGetValue(key, out val)) {
            switch ((CSVCellType)(val & TYPE_FILTER)) {
                case CSVCellType.text:
                    return stringArray[val & INDEX_FILTER];
                case CSVCellType.compressedText:
                    return CompressionHelper.DecompressString(stringArray[val & INDEX_FILTER]);
                default:
                    return ErrorCode<string>(sheetRecord, id, typeof(string));
            }
        } else {
            if (id >= min && id <= max) {
                // Unlike Get<string>, a blank in range returns string.Empty, not null. Number and
                // int cells are not formatted as text; they go to ErrorCode, which returns null.
                return string.Empty;
            } else {
                return ErrorCode<string>(sheetRecord, id, typeof(string));
            }
        }
    }

    public int[] GetArrayInt(Enum sheetRecord, int id) {
        uint key = ((uint)((int)(object)sheetRecord << 24)) + (uint)id;
        uint val;
        // The type test is part of the condition, so a scalar cell read as an array falls into the
        // else branch: inside [min, max] it returns an empty array with no log, outside it logs.
        if (indexTable.TryGetValue(key, out val) && (val & TYPE_FILTER) == (uint)CSVCellType.Array) {
            uint index = val & INDEX_FILTER;
            int[] result = new int[arrayIndexTable[index].Length];
            for (int i=0; i<result.Length; i++) {
                uint tmp = arrayIndexTable[index][i];
                switch ((CSVCellType)(tmp & TYPE_FILTER)) {
                    case CSVCellType.number:
                        // Number elements truncate like GetInt; any text element throws away the
                        // partly filled array and returns ErrorCode's null.
                        result[i] = (int)doubleArray[tmp&INDEX_FILTER];
                        break;
                    case CSVCellType.intValue:
                        result[i] = (int)(tmp & INDEX_FILTER);
                        break;
                    default:
                        return ErrorCode<int[]>(sheetRecord, id, typeof(int[]));
                }
            }
            return result;
        } else {
            if (id >= min && id <= max) {
                return new int[0];
            } else {
                return ErrorCode<int[]>(sheetRecord, id, typeof(int[]));
            }
        }
    }

    public float[] GetArrayFloat(Enum sheetRecord, int id) {
        uint key = ((uint)((int)(object)sheetRecord << 24)) + (uint)id;
        uint val;
        if (indexTable.TryGetValue(key, out val) && (val & TYPE_FILTER) == (uint)CSVCellType.Array) {
            uint index = val & INDEX_FILTER;
            float[] result = new float[arrayIndexTable[index].Length];
            for (int i=0; i<result.Length; i++) {
                uint tmp = arrayIndexTable[index][i];
                switch ((CSVCellType)(tmp & TYPE_FILTER)) {
                    case CSVCellType.number:
                        result[i] = (float)doubleArray[tmp&INDEX_FILTER];
                        break;
                    case CSVCellType.intValue:
                        // The uint payload converts to float exactly only up to 2^24 (16777216);
                        // larger 28-bit payloads round to the nearest float.
                        result[i] = (tmp & INDEX_FILTER);
                        break;
                    default:
                        return ErrorCode<float[]>(sheetRecord, id, typeof(float[]));
                }
            }
            return result;
        } else { 
            if (id >= min && id <= max) {
                return new float[0];
            } else {
                return ErrorCode<float[]>(sheetRecord, id, typeof(float[]));
            }
        }
    }
    
    public double[] GetArrayDouble(Enum sheetRecord, int id) {
        uint key = ((uint)((int)(object)sheetRecord << 24)) + (uint)id;
        uint val;
        if (indexTable.TryGetValue(key, out val) && (val & TYPE_FILTER) == (uint)CSVCellType.Array) {
            uint index = val & INDEX_FILTER;
            double[] result = new double[arrayIndexTable[index].Length];
            for (int i=0; i<result.Length; i++) {
                uint tmp = arrayIndexTable[index][i];
                switch ((CSVCellType)(tmp & TYPE_FILTER)) {
                    case CSVCellType.number:
                        result[i] = doubleArray[tmp&INDEX_FILTER];
                        break;
                    case CSVCellType.intValue:
                        result[i] = (tmp & INDEX_FILTER);
                        break;
                    default:
                        return ErrorCode<double[]>(sheetRecord, id, typeof(double[]));
                }
            }
            return result;
        } else {
            if (id >= min && id <= max) {
                return new double[0];
            } else {
                return ErrorCode<double[]>(sheetRecord, id, typeof(double[]));
            }
        }
    }

    public string[] GetArrayString(Enum sheetRecord, int id) {
        uint key = ((uint)((int)(object)sheetRecord << 24)) + (uint)id;
        uint val;
        if (indexTable.TryGetValue(key, out val) && (val & TYPE_FILTER) == (uint)CSVCellType.Array) {
            uint index = val & INDEX_FILTER;
            string[] result = new string[arrayIndexTable[index].Length];
            for (int i=0; i<result.Length; i++) {
                uint tmp = arrayIndexTable[index][i];
                switch ((CSVCellType)(tmp & TYPE_FILTER)) {
                    // Only text and compressed text elements are accepted here; a numeric element
                    // abandons the read.
                    case CSVCellType.text:
                        result[i] = stringArray[tmp&INDEX_FILTER];
                        break;
                    case CSVCellType.compressedText:
                        result[i] = CompressionHelper.DecompressString(stringArray[tmp&INDEX_FILTER]);
                        break;
                    default:
                        return ErrorCode<string[]>(sheetRecord, id, typeof(string[]));
                }
            }
            return result;
        } else {
            if (id >= min && id <= max) {
                return new string[0];
            } else {
                return ErrorCode<string[]>(sheetRecord, id, typeof(string[]));
            }
        }
    }
    
    /// <summary>
    /// Collects every cell of one record, keyed by row id, by scanning the whole indexTable, so the
    /// cost grows with the sheet's total cell count. Rows with no cell for the record are left out
    /// rather than filled with a default.
    /// </summary>
    public Dictionary<int, T> GetColumn<T>(Enum sheetRecord) {
        var r = new Dictionary<int, T>(indexTable.Count);
        uint key = ((uint)((int)(object)sheetRecord << 24));
        Type type = typeof(T);
        foreach (var pair in indexTable) {
            // The low 24 bits of the key are the row id; the comparison below keeps only the
            // record byte.
            int subKey = (int)pair.Key & 0x00ffffff;
            // Any exception from a conversion or a lookup ends the whole call through ErrorCode,
            // so the caller gets null instead of a partial dictionary. This includes an Array cell
            // when T is not an array type, since GetElementType then yields null.
            try {
                if (key == (pair.Key & 0xff000000)) {
                    CSVCellType cellType = (CSVCellType)(pair.Value & TYPE_FILTER);
                    switch (cellType) {
                        case CSVCellType.number:
                            r.Add(subKey, (T)Convert.ChangeType(doubleArray[pair.Value&INDEX_FILTER], type));
                            break;
                        case CSVCellType.text:
                            r.Add(subKey, (T)Convert.ChangeType(stringArray[pair.Value&INDEX_FILTER], type));
                            break;
                        case CSVCellType.intValue:
                            r.Add(subKey, (T)Convert.ChangeType(pair.Value&INDEX_FILTER, type));
                            break;
                        case CSVCellType.compressedText:
                            r.Add(subKey, (T)Convert.ChangeType(CompressionHelper.DecompressString(stringArray[pair.Value&INDEX_FILTER]), type));
                            break;
                        case CSVCellType.Array:
                            uint index = pair.Value&INDEX_FILTER;
                            Type elementType = type.GetElementType();

                            Array result = Array.CreateInstance(elementType, arrayIndexTable[index].Length);

                            for (int i=0; i<result.Length; i++) {
                                cellType = (CSVCellType)(arrayIndexTable[index][i]&TYPE_FILTER);
                                switch (cellType) {
                                    case CSVCellType.number:
                                        result.SetValue(Convert.ChangeType(doubleArray[arrayIndexTable[index][i]&INDEX_FILTER], elementType), i);
                                        break;
                                    case CSVCellType.text:
                                        result.SetValue(Convert.ChangeType(stringArray[arrayIndexTable[index][i]&INDEX_FILTER], elementType), i);
                                        break;
                                    case CSVCellType.intValue:
                                        result.SetValue(Convert.ChangeType(arrayIndexTable[index][i]&INDEX_FILTER, elementType), i);
                                        break;
                                    case CSVCellType.compressedText:
                                        result.SetValue(Convert.ChangeType(CompressionHelper.DecompressString(stringArray[arrayIndexTable[index][i]&INDEX_FILTER]), elementType), i);
                                        break;
                                    default:
                                        return ErrorCode<Dictionary<int, T>>(sheetRecord, subKey, typeof(Dictionary<int, T>));
                                
                                }
                            }
                            r.Add(subKey, (T)(object)result);
                            break;
                        default:
                            return ErrorCode<Dictionary<int, T>>(sheetRecord, subKey, typeof(Dictionary<int, T>));
                    }
                } else {
                    continue;
                }
            } catch (Exception) {
                return ErrorCode<Dictionary<int, T>>(sheetRecord, subKey, typeof(Dictionary<int, T>));
            }
        }
        
        return r;
    }
    
    /// <summary>
    /// Writes each row as a JSON object whose property names are the record names and hands it to
    /// LitJson.JsonMapper.ToObject&lt;T&gt;. A row that fails to map is logged and left out, so the
    /// result can hold fewer rows than GetIdList.
    /// </summary>
    public Dictionary<int,T> GetSheet<T>() {
        List<int> subKeys = GetIdList();
        var r = new Dictionary<int, T>(subKeys.Count);
        foreach (var subKey in subKeys) {
            StringBuilder sb = new StringBuilder();
            LitJson.JsonWriter jd = new LitJson.JsonWriter(sb);
            jd.WriteObjectStart();
            // recordIndex is the record's position in records. It is incremented after the key is
            // built, so the first name pairs with record 0.
            uint recordIndex = 0;
            foreach (var s in records) {            
                uint key = (recordIndex << 24) + (uint)subKey;
                uint val;
                recordIndex += 1;
                // A record with no cell for this row gets no property at all, rather than a blank
                // value.
                if (indexTable.TryGetValue(key, out val)) {
                    CSVCellType valType = (CSVCellType)(val & TYPE_FILTER);
                    jd.WritePropertyName(s);
                    switch (valType) {
                        case CSVCellType.number:
                            jd.Write(doubleArray[val & INDEX_FILTER]);
                            break;
                        case CSVCellType.text:
                            jd.Write(stringArray[val & INDEX_FILTER]);
                            break;
                        case CSVCellType.intValue:
                            jd.Write(val & INDEX_FILTER);
                            break;
                        case CSVCellType.compressedText:
                            jd.Write(CompressionHelper.DecompressString(stringArray[val & INDEX_FILTER]));
                            break;
                        // Array elements with an unknown type code are skipped silently here, so
                        // the JSON array can be shorter than the stored one; the typed getters
                        // reject such arrays instead.
                        case CSVCellType.Array:
                            int index = (int)(val & INDEX_FILTER);
                            jd.WriteArrayStart();
                            for (int i=0; i<arrayIndexTable[index].Length; i++) {
                                uint val2 = arrayIndexTable[index][i];
                                valType = (CSVCellType)(val2 & TYPE_FILTER);
                                switch (valType) {
                                    case CSVCellType.number:
                                        jd.Write(doubleArray[val2 & INDEX_FILTER]);
                                        break;
                                    case CSVCellType.text:
                                        jd.Write(stringArray[val2 & INDEX_FILTER]);
                                        break;
                                    case CSVCellType.intValue:
                                        jd.Write(val2 & INDEX_FILTER);
                                        break;
                                    case CSVCellType.compressedText:
                                        jd.Write(CompressionHelper.DecompressString(stringArray[val2 & INDEX_FILTER]));
                                        break;
                                }
                            }
                            jd.WriteArrayEnd();
                            break;
                    }
                }
            }
            jd.WriteObjectEnd();
            try {                
                T tp = LitJson.JsonMapper.ToObject<T>(sb.ToString());
                r.Add(subKey, tp);
            } catch (Exception e) {    
                StringBuilder b = new StringBuilder();                             
				b.Append("CSV: LitJson Problem - Sheet Name: ");
				b.AppendLine(this.sheetName);
                b.AppendLine(e.StackTrace);
				CSV.LogWarning(b.ToString());
            }            
        }
        return r;
    }

    public int GetRow() {
        return GetIdList().Count;
    }
    /// <summary>
    /// 取得ID列表
    /// </summary>
    public List<int> GetIdList() {
        // Row ids are the keys whose record byte is 0, which are the cells of the first record, so
        // a row appears only if it has a value there. The list is built once and the same instance
        // is handed out, so a caller that changes it changes every later IsExistId, GetRow and
        // GetSheet result.
        if (idList == null) {
            idList = new List<int>();
            foreach (uint tmp in indexTable.Keys) {
				// With the record byte zero the key equals the id, so it casts straight to int.
				if ((tmp & 0xff000000) == 0 ) {
					idList.Add ((int)tmp);
				}                               
            }
        }
        return idList;
    }

	/// <summary>
	/// Logs a red rich-text warning saying why a read failed and returns default(T). This is what
	/// every failing getter hands back: 0 for numbers and null for strings, arrays and
	/// dictionaries.
	/// </summary>
	T ErrorCode<T>(Enum sheetRecord, int id, Type type, string msg = null ) {
        StringBuilder b = new StringBuilder();
		b.Append("<color=red>");
		b.Append("CSV: ");
        // The key is rebuilt here so the message can tell a type mismatch (the cell exists) from a
        // miss (no cell).
        uint key = (uint)((Convert.ToInt32(sheetRecord) << 24) + id);
        if (indexTable.ContainsKey(key)) {
            var v = (CSVCellType)(indexTable[key] & TYPE_FILTER);
            if (typeof(T).IsArray &&  v != CSVCellType.Array) {
                b.Append("Can't cast Array to non-Array");
            } else if (!typeof(T).IsArray && v == CSVCellType.Array) {
                b.Append("Can't cast non-Array to Array");
            } else if (typeof(T) == typeof(string) && v != CSVCellType.text) {                
				// For a non-text cell read as string, the record name's first letter picks the
				// wording: a record named like f_PowerValue reports float, and one like i_Exp
				// reports int.
				switch(sheetRecord.ToString()[0]) {
					case 'f':
						b.Append("Can't cast float to string");
						break;
					case 'd':
						b.Append("Can't cast double to string");
						break;
					case 'i':
						b.Append("Can't cast int to string");
						break;
					default:
						b.Append("Can't cast unknown-type to string");
						break;
                }   
            } else if (typeof(T) != typeof(string) && v == CSVCellType.text) {
                b.Append("Can't cast string to " + typeof(T).ToString());
            } else {
                b.Append("Unknown problem");
            }
        } else {
			b.Append("Can't find value");
        }
		b.Append(" - Sheet Name: ");
		// The enum's type name is what gets logged as the sheet name, and the enum member name is
		// logged as the record.
		b.Append(sheetRecord.GetType().ToString());
		b.Append(", ID: ");
		b.Append(id.ToString());
		b.Append(", Record: ");
		b.Append(sheetRecord.ToString());
		b.Append("</color>");
		b.Append(" - ");
		if (!string.IsNullOrEmpty(msg)) {
			b.AppendLine (msg);
		}
		CSV.LogWarning(b.ToString());
        return default(T);
    }
}
