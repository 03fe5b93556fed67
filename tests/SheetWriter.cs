/*
 * Builds sheet files in memory and writes them into the test folder. Sheet packs each cell into a
 * tagged 32-bit value or an index into the array, number or string tables, and keys it by column
 * and row id. It writes the name, column names, id range and tables into a body, then prefixes the
 * body with a header and its MD5. WriteAll gives every SheetName an empty sheet and then replaces
 * three of them with rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

// Writes game-data sheets in the .bytes format that CSVSheet reads.
static class SheetWriter
{
    /// <summary>
    /// Marks text that Sheet stores gzip-compressed and Base64-encoded.
    /// </summary>
    public sealed class Zipped { public string Text; }

    public static byte[] Sheet(string name, Type columns, params (int id, object[] cells)[] rows)
    {
        var keys = new List<(uint, uint)>();
        var arrays = new List<uint[]>();
        var numbers = new List<double>();
        var strings = new List<string>();
        // The top bits tag each value: 0x2 is an inline bool or an int in [0, 2^28), 0x1 a string
        // index, 0x3 a compressed-string index, and 0x4 an array index. An untagged value is an
        // index into the number table, which holds doubles and ints outside that range, such as
        // -3.
        uint Pack(object v)
        {
            switch (v)
            {
                case bool b: return 0x20000000u | (b ? 1u : 0u);
                case int i when i >= 0 && i < (1 << 28): return 0x20000000u | (uint)i;
                case int i: numbers.Add(i); return (uint)numbers.Count - 1;
                case double d: numbers.Add(d); return (uint)numbers.Count - 1;
                case string s: strings.Add(s); return 0x10000000u | (uint)strings.Count - 1;
                case Zipped z:
                    var ms = new MemoryStream();
                    using (var gz = new GZipStream(ms, CompressionMode.Compress))
                        gz.Write(Encoding.UTF8.GetBytes(z.Text));
                    strings.Add(Convert.ToBase64String(ms.ToArray()));
                    return 0x30000000u | (uint)strings.Count - 1;
                case Array a:
                    arrays.Add(a.Cast<object>().Select(Pack).ToArray());
                    return 0x40000000u | (uint)arrays.Count - 1;
            }
            throw new ArgumentException(v.ToString());
        }
        foreach (var (id, cells) in rows)
        {
            // A row stores its id under the key id itself. A cell in column c, counted from 1, is
            // keyed (c << 24) | id, and null cells are left out. For row 10001, column 4 holding 5
            // gives key 67118865 and value 0x20000005.
            keys.Add(((uint)id, Pack(id)));
            for (int c = 1; c < cells.Length + 1; c++)
                if (cells[c - 1] != null)
                    keys.Add((((uint)c << 24) | (uint)id, Pack(cells[c - 1])));
        }
        var body = new MemoryStream();
        var w = new BinaryWriter(body);
        w.Write(name);
        // Without a column enum, the sheet has the single column i_Id.
        string[] names = columns == null ? new[] { "i_Id" } : Enum.GetNames(columns);
        w.Write(names.Length);
        foreach (string n in names) w.Write(n);
        // An empty sheet writes 0 as both its lowest and highest id.
        w.Write(rows.Length == 0 ? 0 : rows.Min(r => r.id));
        w.Write(rows.Length == 0 ? 0 : rows.Max(r => r.id));
        w.Write(keys.Count);
        foreach (var (k, v) in keys) { w.Write(k); w.Write(v); }
        w.Write(arrays.Count);
        foreach (uint[] a in arrays) { w.Write(a.Length); foreach (uint u in a) w.Write(u); }
        w.Write(numbers.Count);
        foreach (double d in numbers) w.Write(d);
        w.Write(strings.Count);
        foreach (string s in strings) w.Write(s);
        byte[] bodyBytes = body.ToArray();
        var file = new MemoryStream();
        file.Write(new byte[] { (byte)'N', (byte)'2' });
        file.Write(BitConverter.GetBytes(0L));
        file.Write(new byte[] { 1, 0, 0, 0 });
        // The MD5 covers only the body written after it.
        file.Write(MD5.HashData(bodyBytes));
        file.Write(bodyBytes);
        return file.ToArray();
    }

    /// <summary>Every SheetName sheet under root/Packages/CSV (edit mode) and, named as play mode asks,
    /// under root/Resources and root/Resources/BattleModule; a few hold rows.</summary>
    public static void WriteAll(string root)
    {
        var files = new Dictionary<string, byte[]>();
        foreach (string sheet in Enum.GetNames(typeof(SheetName)))
            files["CSV_" + sheet] = Sheet(sheet, null);
        files["CSV_ITEM_CONSUMABLE"] = Sheet("ITEM_CONSUMABLE", typeof(ITEM_CONSUMABLE),
            (10001, new object[] { "Potion", "Heals", "icon_p", 5, 99 }),
            (10002, new object[] { "Elixir", new Zipped { Text = "Restores all" }, null, -3, 2.5 }));
        // The _EN file fills only the first column of row 10001.
        files["CSV_ITEM_CONSUMABLE_EN"] = Sheet("ITEM_CONSUMABLE", typeof(ITEM_CONSUMABLE),
            (10001, new object[] { "Potion EN" }));
        // This row leaves column 2 empty and puts an int array and a double array in columns 3 and
        // 4.
        files["CSV_COMPOUND_LIST"] = Sheet("COMPOUND_LIST", typeof(COMPOUND_LIST),
            (3053001, new object[] { 7, null, new object[] { 1, 2, 3 }, new object[] { 1.5, 2.0 } }));
        // The same files go into all three folders.
        foreach (string dir in new[] { "Packages/CSV/sub", "Resources", "Resources/BattleModule" })
        {
            Directory.CreateDirectory(Path.Combine(root, dir));
            foreach (var (name, bytes) in files)
                File.WriteAllBytes(Path.Combine(root, dir, name + ".bytes"), bytes);
        }
    }
}
