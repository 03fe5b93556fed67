using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Linq;
using LitJson;
using UnityEngine;

/// <summary>
/// CSV Sheet 
/// </summary>
public class CSVSheet
{
    /// <summary>
    /// CSV Cell Type
    /// </summary>
    public enum CSVCellType : int
    {
        /// <summary>
        /// Type tags sit in the top 4 bits so they can share a uint with a 28-bit index.
        /// </summary>
        Number = 0x00000000,
        Text = 0x10000000,
        IntValue = 0x20000000,
        CompressedText = 0x30000000,
        Array = 0x40000000
    }

    /// <summary>
    /// TYPE_FILTER and INDEX_FILTER split every cell value and array entry into tag and payload.
    /// </summary>
    const uint TYPE_FILTER = 0xF0000000;
    const uint INDEX_FILTER = 0x0FFFFFFF;

    readonly string sheetName;

    /// <summary>
    /// Record names, indexed by the key's top byte. Entry 0 is the ID column.
    /// </summary>
    readonly string[] records;
    DateTime dateTime;
    byte[] version;

    /// <summary>
    /// min and max bound the ids treated as present but blank when a key is missing.
    /// </summary>
    readonly int min; // Min ID
    readonly int max; // Max ID
    readonly Dictionary<uint, uint> indexTable;

    /// <summary>
    /// Each inner array is the element list of one Array cell, packed like cell values.
    /// </summary>
    readonly uint[][] arrayIndexTable;

    readonly double[] doubleArray;
    readonly string[] stringArray;
    readonly byte[] checksum;

    List<int> idList;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="bytes"></param>
    public CSVSheet(byte[] bytes)
    {
        if (bytes == null)
        {
            throw new Exception("CSV Source Byte stream is empty");
        }

        var stream = new MemoryStream(bytes);
        var reader = new BinaryReader(stream);

        var buffer = reader.ReadBytes(2);
        if (buffer[0] != 'N' || buffer[1] != '2')
        {
            throw new Exception("Wrong SheetData:" + sheetName);
        }

        // The date is stored in DateTime.ToBinary form.
        dateTime = DateTime.FromBinary(reader.ReadInt64());

        version = reader.ReadBytes(4);
        checksum = reader.ReadBytes(16);

        // The checksum is checked before any table is parsed, so a corrupt body throws here and
        // never yields bad offsets.
        using (var md5 = MD5.Create())
        {
            // The header is 2 magic bytes, an 8-byte date, 4 version bytes and the 16-byte MD5, so
            // 2 + 8 + 4 + 16 = 30. The hash covers everything after that, and any change to the
            // header layout must move this offset.
            byte[] calculatedChecksum = md5.ComputeHash(bytes, 30, bytes.Length - 30);
            if (!checksum.SequenceEqual(calculatedChecksum))
            {
                throw new Exception("Wrong Checksum");
            }
        }

        // BinaryReader strings carry a length prefix ahead of their characters.
        sheetName = reader.ReadString();

        // Sections are read in a fixed order: name, record names, id range, index table, array
        // table, numbers, strings. Reordering any read corrupts every later one.
        records = new string[reader.ReadInt32()];
        for (int i = 0; i < records.Length; i++)
        {
            records[i] = reader.ReadString();
        }

        min = reader.ReadInt32();
        max = reader.ReadInt32();

        int count = reader.ReadInt32();
        // Add throws on a duplicate key, so the stream must hold each (record, id) pair only once.
        indexTable = new Dictionary<uint, uint>(count);
        for (int i = 0; i < count; i++)
        {
            uint key = reader.ReadUInt32();
            uint value = reader.ReadUInt32();
            indexTable.Add(key, value);
        }

        arrayIndexTable = new uint[reader.ReadInt32()][];
        for (int i = 0; i < arrayIndexTable.Length; i++)
        {
            arrayIndexTable[i] = new uint[reader.ReadInt32()];

            for (int j = 0; j < arrayIndexTable[i].Length; j++)
            {
                arrayIndexTable[i][j] = reader.ReadUInt32();
            }
        }

        doubleArray = new double[reader.ReadInt32()];
        for (int i = 0; i < doubleArray.Length; i++)
        {
            doubleArray[i] = reader.ReadDouble();
        }

        stringArray = new string[reader.ReadInt32()];
        for (int i = 0; i < stringArray.Length; i++)
        {
            stringArray[i] = reader.ReadString();
        }

        reader.Close();
        stream.Close();
    }

    /// <summary>
    /// CSV Sheetname
    /// </summary>
    public string SheetName
    {
        get
        {
            return sheetName;
        }
    }

    /// <summary>
    /// CSV Record Names
    /// </summary>
    public string[] Records
    {
        get
        {
            return records;
        }
    }

    /// <summary>
    /// CSV Last modified date
    /// </summary>
    public DateTime LastDateTime
    {
        get
        {
            return dateTime;
        }
    }

    /// <summary>
    /// CSV Version
    /// </summary>
    public byte[] Version
    {
        get
        {
            return version;
        }
    }

    /// <summary>
    /// CSV Checksum
    /// </summary>
    public byte[] CheckSum
    {
        get
        {
            return checksum;
        }
    }

    /// <summary>
    /// CSV Start Index
    /// No. 1 Record is ID
    /// </summary>
    public int StartIndex
    {
        get
        {
            return min;
        }
    }

    /// <summary>
    /// CSV End Index
    /// No. 1 Record is ID
    /// </summary>
    public int EndIndex
    {
        get
        {
            return max;
        }
    }

    /// <summary>
    /// CSV ID가 존재하는지 지
    /// </summary>
    /// <param name="id">Index ID</param>
    /// <returns>True is Exist, False is Non-exist</returns>
    public bool IsExistId(int id)
    {
        // List.Contains scans every id, so each call is linear in the row count.
        return GetIdList().Contains(id);
    }

    /// <summary>
    /// CSV Value
    /// </summary>
    /// <typeparam name="T">Return Type</typeparam>
    /// <param name="sheetRecord">Sheet Record</param>
    /// <param name="id">Index ID</param>
    /// <returns></returns>
    public T Get<T>(uint sheetRecord, int id)
    {
        // Cell key: the record index goes in the top 8 bits and the id in the low 24. Record 2
        // with id 1005 gives 0x020003ED. A negative id or one above 0xFFFFFF spills into the
        // record byte and reaches another record's cell.
        uint key = (sheetRecord << 24) + (uint)id;
        uint value;
        Type tType = typeof(T);

        if (indexTable.TryGetValue(key, out value))
        {
            // A cell value keeps its type in the top 4 bits. The low 28 bits hold an index into
            // doubleArray, stringArray or arrayIndexTable, or, for IntValue, the number itself.
            uint offset = value & INDEX_FILTER;

            CSVCellType type = (CSVCellType)(value & TYPE_FILTER);
            if (tType.IsArray && type == CSVCellType.Array)
            {
                // Any[]
                Type selfType = tType.GetElementType();
                if (selfType != null)
                {
                    // Each entry in arrayIndexTable is packed like a cell value. A nested Array
                    // entry is not accepted and ends in ErrorCode.
                    Array arr = Array.CreateInstance(selfType, arrayIndexTable[offset].Length);

                    for (int i = 0; i < arr.Length; i++)
                    {
                        switch ((CSVCellType)(arrayIndexTable[offset][i] & TYPE_FILTER))
                        {
                            case CSVCellType.Number:
                                arr.SetValue(Convert.ChangeType(doubleArray[arrayIndexTable[offset][i] & INDEX_FILTER], selfType), i);
                                break;
                            case CSVCellType.Text:
                                arr.SetValue(Convert.ChangeType(stringArray[arrayIndexTable[offset][i] & INDEX_FILTER], selfType), i);
                                break;
                            case CSVCellType.IntValue:
                                arr.SetValue(Convert.ChangeType(arrayIndexTable[offset][i] & INDEX_FILTER, selfType), i);
                                break;
                            case CSVCellType.CompressedText:
                                arr.SetValue(Convert.ChangeType(CompressionHelper.DecompressString(stringArray[arrayIndexTable[offset][i] & INDEX_FILTER]), selfType), i);
                                break;
                            default:
                                return ErrorCode<T>(sheetRecord, id);
                        }
                    }

                    return (T)(object)arr;
                }
            }
            else if (!tType.IsArray && type != CSVCellType.Array)
            {
                // Non-Array
                switch (type)
                {
                    case CSVCellType.Number:
                        return (T)Convert.ChangeType(doubleArray[offset], tType);
                    case CSVCellType.Text:
                        return (T)Convert.ChangeType(stringArray[offset], tType);
                    case CSVCellType.IntValue:
                        // IntValue stores the number directly, so only 0 to 0x0FFFFFFF (268435455)
                        // fits.
                        return (T)Convert.ChangeType(offset, tType);
                    case CSVCellType.CompressedText:
                        return (T)Convert.ChangeType(CompressionHelper.DecompressString(stringArray[offset]), tType);
                }
            }
        }
        else if (id >= min && id <= max)
        {
            // Uses T's element type, so Get<int[]> on a blank cell gives an empty int[].
            return tType.IsArray ? (T)(object)Array.CreateInstance(tType.GetElementType(), 0) : default(T);
        }

        // Also reached when T is an array and the cell is not, or the other way round. ErrorCode
        // returns default(T).
        return ErrorCode<T>(sheetRecord, id);
    }

    public int GetInt(uint sheetRecord, int id)
    {
        uint key = (sheetRecord << 24) + (uint)id;
        uint value;

        if (indexTable.TryGetValue(key, out value))
        {
            switch ((CSVCellType)(value & TYPE_FILTER))
            {
                case CSVCellType.Number:
                    // The cast truncates toward zero, so 2.7 becomes 2.
                    return (int)doubleArray[value & INDEX_FILTER];
                case CSVCellType.IntValue:
                    return (int)(value & INDEX_FILTER);
            }
        }
        else if (id >= min && id <= max)
        {
            return 0;
        }

        return ErrorCode<int>(sheetRecord, id);
    }

    public double GetDouble(uint sheetRecord, int id)
    {
        uint key = (sheetRecord << 24) + (uint)id;
        uint value;

        if (indexTable.TryGetValue(key, out value))
        {
            switch ((CSVCellType)(value & TYPE_FILTER))
            {
                case CSVCellType.Number:
                    return doubleArray[value & INDEX_FILTER];
                case CSVCellType.IntValue:
                    return (value & INDEX_FILTER);
            }
        }
        else if (id >= min && id <= max)
        {
            return 0;
        }

        return ErrorCode<double>(sheetRecord, id);
    }

    public string GetString(uint sheetRecord, int id)
    {
        uint key = (sheetRecord << 24) + (uint)id;
        uint value;

        if (indexTable.TryGetValue(key, out value))
        {
            switch ((CSVCellType)(value & TYPE_FILTER))
            {
                case CSVCellType.Text:
                    return stringArray[value & INDEX_FILTER];
                case CSVCellType.CompressedText:
                    return CompressionHelper.DecompressString(stringArray[value & INDEX_FILTER]);
            }
        }
        else if (id >= min && id <= max)
        {
            return string.Empty;
        }

        return ErrorCode<string>(sheetRecord, id);
    }

    public int[] GetArrayInt(uint sheetRecord, int id)
    {
        uint key = (sheetRecord << 24) + (uint)id;
        uint value;

        // A cell that exists but is not an Array also fails this test. When id lies in [min, max],
        // it then returns an empty array rather than an error.
        if (indexTable.TryGetValue(key, out value) && (value & TYPE_FILTER) == (uint)CSVCellType.Array)
        {
            uint offset = value & INDEX_FILTER;
            int[] arr = new int[arrayIndexTable[offset].Length];

            for (int i = 0; i < arr.Length; i++)
            {
                switch ((CSVCellType)(arrayIndexTable[offset][i] & TYPE_FILTER))
                {
                    case CSVCellType.Number:
                        arr[i] = (int)doubleArray[(arrayIndexTable[offset][i] & INDEX_FILTER)];
                        break;
                    case CSVCellType.IntValue:
                        arr[i] = (int)((uint)arrayIndexTable[offset][i] & 0x0FFFFFFF);
                        break;
                    default:
                        return ErrorCode<int[]>(sheetRecord, id);
                }
            }

            return arr;
        }
        else if (id >= min && id <= max)
        {
            return new int[0];
        }

        return ErrorCode<int[]>(sheetRecord, id);
    }

    public float[] GetArrayFloat(uint sheetRecord, int id)
    {
        uint key = (sheetRecord << 24) + (uint)id;
        uint value;

        if (indexTable.TryGetValue(key, out value) && (value & TYPE_FILTER) == (uint)CSVCellType.Array)
        {
            uint offset = value & INDEX_FILTER;
            var arr = new float[arrayIndexTable[offset].Length];

            for (int i = 0; i < arr.Length; i++)
            {
                switch ((CSVCellType)(arrayIndexTable[offset][i] & TYPE_FILTER))
                {
                    case CSVCellType.Number:
                        arr[i] = (float)doubleArray[(int)(arrayIndexTable[offset][i] & INDEX_FILTER)];
                        break;
                    case CSVCellType.IntValue:
                        // A float holds integers exactly only up to 16777216, so larger IntValue
                        // entries are rounded.
                        arr[i] = (arrayIndexTable[offset][i] & INDEX_FILTER);
                        break;
                    default:
                        return ErrorCode<float[]>(sheetRecord, id);
                }
            }

            return arr;
        }
        else if (id >= min && id <= max)
        {
            return new float[0];
        }

        return ErrorCode<float[]>(sheetRecord, id);
    }

    public double[] GetArrayDouble(uint sheetRecord, int id)
    {
        uint key = (sheetRecord << 24) + (uint)id;
        uint value;

        if (indexTable.TryGetValue(key, out value) && (value & TYPE_FILTER) == (uint)CSVCellType.Array)
        {
            uint offset = (value & INDEX_FILTER);
            var arr = new double[arrayIndexTable[offset].Length];

            for (int i = 0; i < arr.Length; i++)
            {
                switch ((CSVCellType)(arrayIndexTable[offset][i] & TYPE_FILTER))
                {
                    case CSVCellType.Number:
                        arr[i] = doubleArray[(arrayIndexTable[offset][i] & INDEX_FILTER)];
                        break;
                    case CSVCellType.IntValue:
                        arr[i] = (arrayIndexTable[offset][i] & INDEX_FILTER);
                        break;
                    default:
                        return ErrorCode<double[]>(sheetRecord, id);
                }
            }

            return arr;
        }
        else if (id >= min && id <= max)
        {
            return new double[0];
        }

        return ErrorCode<double[]>(sheetRecord, id);
    }

    public string[] GetArrayString(uint sheetRecord, int id)
    {
        uint key = (sheetRecord << 24) + (uint)id;
        uint value;

        if (indexTable.TryGetValue(key, out value) && (value & TYPE_FILTER) == (uint)CSVCellType.Array)
        {
            uint offset = (value & INDEX_FILTER);
            var arr = new string[arrayIndexTable[offset].Length];

            for (int i = 0; i < arr.Length; i++)
            {
                switch ((CSVCellType)(arrayIndexTable[offset][i] & TYPE_FILTER))
                {
                    case CSVCellType.Text:
                        arr[i] = stringArray[(arrayIndexTable[offset][i] & INDEX_FILTER)];
                        break;
                    case CSVCellType.CompressedText:
                        arr[i] = CompressionHelper.DecompressString(stringArray[(arrayIndexTable[offset][i] & INDEX_FILTER)]);
                        break;
                    default:
                        return ErrorCode<string[]>(sheetRecord, id);
                }
            }

            return arr;
        }
        else if (id >= min && id <= max)
        {
            return new string[0];
        }

        return ErrorCode<string[]>(sheetRecord, id);
    }

    /// <summary>
    /// CSV Column Value
    /// </summary>
    /// <typeparam name="T">Return Type</typeparam>
    /// <param name="sheetRecord">Sheet Record</param>
    /// <returns></returns>
    public Dictionary<int, T> GetColumn<T>(uint sheetRecord)
    {
        var dictionary = new Dictionary<int, T>(indexTable.Count);

        uint key = sheetRecord << 24;
        Type tType = typeof(T);

        foreach (KeyValuePair<uint, uint> keyValuePair in indexTable)
        {
            // The low 24 bits are the id, and the top byte is the record.
            int id = (int)(keyValuePair.Key & 0x00FFFFFF);

            // One failing cell aborts the whole column and returns default (null). This includes a
            // failed conversion or an Array cell read with a non-array T, where GetElementType
            // gives null.
            try
            {
                if (key == (keyValuePair.Key & 0xFF000000))
                {
                    switch ((CSVCellType)(keyValuePair.Value & TYPE_FILTER))
                    {
                        case CSVCellType.Number:
                            dictionary.Add(id, (T)Convert.ChangeType(doubleArray[keyValuePair.Value & INDEX_FILTER], tType));
                            break;
                        case CSVCellType.Text:
                            dictionary.Add(id, (T)Convert.ChangeType(stringArray[keyValuePair.Value & INDEX_FILTER], tType));
                            break;
                        case CSVCellType.IntValue:
                            dictionary.Add(id, (T)Convert.ChangeType((keyValuePair.Value & INDEX_FILTER), tType));
                            break;
                        case CSVCellType.CompressedText:
                            dictionary.Add(id, (T)Convert.ChangeType(CompressionHelper.DecompressString(stringArray[keyValuePair.Value & INDEX_FILTER]), tType));
                            break;
                        case CSVCellType.Array:
                            {
                                uint tx = keyValuePair.Value & INDEX_FILTER;
                                Type selfType = tType.GetElementType();
                                Array arr = Array.CreateInstance(selfType, arrayIndexTable[tx].Length);

                                for (int y = 0; y < arr.Length; y++)
                                {
                                    switch ((CSVCellType)(arrayIndexTable[tx][y] & TYPE_FILTER))
                                    {
                                        case CSVCellType.Number:
                                            arr.SetValue(Convert.ChangeType(doubleArray[arrayIndexTable[tx][y] & INDEX_FILTER], selfType), y);
                                            break;
                                        case CSVCellType.Text:
                                            arr.SetValue(Convert.ChangeType(stringArray[arrayIndexTable[tx][y] & INDEX_FILTER], selfType), y);
                                            break;
                                        case CSVCellType.IntValue:
                                            arr.SetValue(Convert.ChangeType(arrayIndexTable[tx][y] & INDEX_FILTER, selfType), y);
                                            break;
                                        case CSVCellType.CompressedText:
                                            arr.SetValue(Convert.ChangeType(CompressionHelper.DecompressString(stringArray[arrayIndexTable[tx][y] & INDEX_FILTER]), selfType), y);
                                            break;
                                        default:
                                            return ErrorCode<Dictionary<int, T>>(sheetRecord, id);
                                    }
                                }

                                dictionary.Add(id, (T)(object)arr);
                            }
                            break;

                        default:
                            return ErrorCode<Dictionary<int, T>>(sheetRecord, id);
                    }
                }
            }
            catch (Exception)
            {
                return ErrorCode<Dictionary<int, T>>(sheetRecord, id);
            }
        }

        return dictionary;
    }

    /// <summary>
    /// CSV Sheet
    /// </summary>
    /// <typeparam name="T">Return Type</typeparam>
    /// <returns></returns>
    public Dictionary<int, T> GetSheet<T>()
    {
        var keyArr = GetIdList();
        var dictionary = new Dictionary<int, T>(keyArr.Count);

        foreach (int id in keyArr)
        {
            var stringBuilder = new StringBuilder();
            var writer = new JsonWriter(stringBuilder);

            writer.WriteObjectStart();

            uint index = 0;
            // The record's position becomes the key's top byte, so only the first 256 records get
            // distinct keys. Index 256 wraps to 0.
            foreach (string record in records)
            {
                uint key = (index << 24) + (uint)id;
                uint value;

                // Blank cells are left out of the JSON, so the matching member of T keeps its
                // default.
                if (indexTable.TryGetValue(key, out value))
                {
                    // Record names become JSON property names, so they must match T's members for
                    // LitJson to fill them.
                    writer.WritePropertyName(record);

                    switch ((CSVCellType)(value & TYPE_FILTER))
                    {
                        case CSVCellType.Number:
                            writer.Write(doubleArray[value & INDEX_FILTER]);
                            break;
                        case CSVCellType.Text:
                            writer.Write(stringArray[value & INDEX_FILTER]);
                            break;
                        case CSVCellType.IntValue:
                            writer.Write((value & INDEX_FILTER));
                            break;
                        case CSVCellType.CompressedText:
                            writer.Write(CompressionHelper.DecompressString(stringArray[value & INDEX_FILTER]));
                            break;
                        case CSVCellType.Array:
                            {
                                var offset = (int)(value & 0x0FFFFFFF);

                                writer.WriteArrayStart();

                                for (int j = 0; j < arrayIndexTable[offset].Length; j++)
                                {
                                    switch ((CSVCellType)(arrayIndexTable[offset][j] & TYPE_FILTER))
                                    {
                                        case CSVCellType.Number:
                                            writer.Write(doubleArray[(arrayIndexTable[offset][j] & INDEX_FILTER)]);
                                            break;
                                        case CSVCellType.Text:
                                            writer.Write(stringArray[(arrayIndexTable[offset][j] & INDEX_FILTER)]);
                                            break;
                                        case CSVCellType.IntValue:
                                            writer.Write((arrayIndexTable[offset][j] & INDEX_FILTER));
                                            break;
                                        case CSVCellType.CompressedText:
                                            writer.Write(CompressionHelper.DecompressString(stringArray[(arrayIndexTable[offset][j] & INDEX_FILTER)]));
                                            break;
                                    }
                                }

                                writer.WriteArrayEnd();
                            }
                            break;
                    }
                }

                index++;
            }

            writer.WriteObjectEnd();

            // A row that LitJson cannot map is left out and logged. The other rows are still
            // returned.
            try
            {
                dictionary.Add(id, JsonMapper.ToObject<T>(stringBuilder.ToString()));
            }
            catch (Exception)
            {
                var errorBuilder = new StringBuilder();
                errorBuilder.Append("CSV: LitJson Problem - Sheet Name: ");
                errorBuilder.AppendLine(sheetName);

                string[] lines = UnityEngine.StackTraceUtility.ExtractStackTrace().Split(Environment.NewLine.ToCharArray());

                for (int i = 3; i < lines.Length; i++)
                {
                    errorBuilder.AppendLine(lines[i]);
                }
                CSV.LogError(errorBuilder.ToString());
            }
        }

        return dictionary;
    }

    /// <summary>
    /// CSV Row Count
    /// </summary>
    /// <returns></returns>
    public int GetRow()
    {
        return GetIdList().Count;
    }

    /// <summary>
    /// Ids are the keys of record 0 (top byte zero), which is the ID column. The list is built
    /// once, then cached, and its order follows dictionary enumeration.
    /// </summary>
    public List<int> GetIdList()
    {
        if (idList == null)
        {
            idList = new List<int>();

            foreach (uint key in indexTable.Keys)
            {
                if ((key & 0xFF000000) == 0)
                {
                    idList.Add((int)key);
                }
            }
        }

        return idList;
    }

    #region Error
    /// <summary>
    /// CSV Error Code
    /// </summary>
    /// <param name="sheetRecord">Sheet Record</param>
    /// <param name="id">Index ID</param>
    /// <param name="msg">Message</param>
    /// <returns>Null</returns>
    T ErrorCode<T>(uint sheetRecord, int id, string msg = null)
    {
        var stringBuilder = new StringBuilder();
        stringBuilder.Append("<color=red>");
        stringBuilder.Append("CSV: ");

        var key = (sheetRecord << 24) + (uint)id;
        // sheetRecord must be below Records.Length or this indexing throws.
        var recordName = records[sheetRecord];

        if (indexTable.ContainsKey(key))
        {
            CSVCellType cellType = (CSVCellType)(indexTable[key] & TYPE_FILTER);

            if (typeof(T).IsArray && (cellType != CSVCellType.Array))
            {
                stringBuilder.Append("Can't cast Array to non-Array");
            }
            else if (!typeof(T).IsArray && (cellType == CSVCellType.Array))
            {
                stringBuilder.Append("Can't cast non-Array to Array");
            }
            else if (typeof(T) == typeof(string) && (cellType != CSVCellType.Text))
            {
                // The first letter of the record name picks the type named in the message.
                switch (recordName[0])
                {
                    case 'i':
                        stringBuilder.Append("Can't cast int to string");
                        break;
                    case 'f':
                        stringBuilder.Append("Can't cast float to string");
                        break;
                    case 'd':
                        stringBuilder.Append("Can't cast double to string");
                        break;
                    default:
                        stringBuilder.Append("Can't cast unknown-type to string");
                        break;
                }
            }
            else if ((typeof(T) != typeof(string)) && (cellType == CSVCellType.Text))
            {
                stringBuilder.Append("Can't cast string to " + typeof(T));
            }
            else
            {
                stringBuilder.Append("Unknown problem");
            }
        }
        else
        {
            stringBuilder.Append("Can't find value");
        }

        stringBuilder.Append(" - Sheet Name: ");
        stringBuilder.Append(sheetName);
        stringBuilder.Append(", ID: ");
        stringBuilder.Append(id);
        stringBuilder.Append(", Record: ");
        stringBuilder.Append(sheetRecord);
        stringBuilder.Append("(");
        stringBuilder.Append(recordName);
        stringBuilder.Append(")");
        stringBuilder.Append("</color>");

        stringBuilder.Append(" - ");

        string[] lines = UnityEngine.StackTraceUtility.ExtractStackTrace().Split(Environment.NewLine.ToCharArray());

        for (int i = 3; i < lines.Length; i++)
        {
            stringBuilder.AppendLine(lines[i]);
        }
        CSV.LogError(stringBuilder.ToString());

        return default(T);
    }
    #endregion
}
