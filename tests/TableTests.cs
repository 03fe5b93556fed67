/*
 * Tests for the sheet table layer. They load every sheet, then read cells, columns and rows and
 * map rows onto objects. Further checks classify item ids by range, switch the language, lazily
 * reload a single sheet, sum per-sheet checksums, and reject damaged sheet bytes. Each test starts
 * from edit mode and restores the shared static state it changes, so the tests can run in any
 * order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using Xunit;

public class TableTests
{
    /// <summary>
    /// Receives rows from GetSheet; the fields named like the sheet's columns get those cells, and
    /// i_MaxStack is a double here even though the sheet's Get calls read it as int or float.
    /// </summary>
    public class Consumable
    {
        public int i_Id;
        public string l_Name, l_Tooltip, s_Icon;
        public int i_Default;
        public double i_MaxStack;
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so every test begins in edit mode.
    /// </summary>
    public TableTests() { Fixture.EditMode(); }

    [Fact]
    public void LoadsEverySheetInEditModeThenInPlayModeThroughTheLoaderAndThroughResources()
    {
        Assert.Equal("Potion", CSV.GetString(10001, ITEM_CONSUMABLE.l_Name));

        // Play mode makes Load go through the adapter's loader function; it records each requested
        // name and reads the bytes from the Resources folder.
        Application.isPlaying = true;
        var asked = new List<string>();
        CSVAdapter.SetResourceLoaderFunc(n => { asked.Add(n); return new TextAsset(File.ReadAllBytes(Path.Combine(Application.dataPath, "Resources", n))); });
        CSV.Unload();
        CSV.Load();
        // One request per SheetName member; battle module sheets are asked for under their
        // subfolder prefix.
        Assert.Equal(Enum.GetNames(typeof(SheetName)).Length, asked.Count);
        Assert.Contains("CSV_ITEM_CONSUMABLE.bytes", asked);
        Assert.Contains("BattleModule/CSV_TARGETING.bytes", asked);
        Assert.Equal("Potion", CSV.GetString(10001, ITEM_CONSUMABLE.l_Name));

        // With the loader cleared, loading still works in play mode, and the cell 99 is read back
        // as an int.
        CSVAdapter.SetResourceLoaderFunc(null);
        CSV.Unload();
        CSV.Load();
        Assert.Equal(99, CSV.GetInt(10001, ITEM_CONSUMABLE.i_MaxStack));
        // Restored so later tests in this class stay in edit mode.
        Application.isPlaying = false;
    }

    [Fact]
    public void ReadsCellsColumnsRowsAndMappedObjects()
    {
        Assert.Equal(5, CSV.GetInt(10001, ITEM_CONSUMABLE.i_Default));
        Assert.Equal(-3, CSV.GetInt(10002, ITEM_CONSUMABLE.i_Default));
        Assert.Equal(2.5f, CSV.GetFloat(10002, ITEM_CONSUMABLE.i_MaxStack));
        Assert.Equal("Restores all", CSV.Get<string>(10002, ITEM_CONSUMABLE.l_Tooltip));
        Assert.Equal(new[] { 1, 2, 3 }, CSV.GetInts(3053001, COMPOUND_LIST.ia_MaterialPetPiece));
        Assert.Equal(new[] { 1.5f, 2f }, CSV.GetFloats(3053001, COMPOUND_LIST.ia_PetPieceCount));
        // An unknown id yields 0, and an empty cell yields "", rather than throwing.
        Assert.Equal(0, CSV.GetInt(99999, ITEM_CONSUMABLE.i_Default));
        Assert.Equal("", CSV.GetString(10002, ITEM_CONSUMABLE.s_Icon));

        Assert.Equal(new Dictionary<int, string> { { 10001, "Potion" }, { 10002, "Elixir" } }, CSV.GetColumnString(ITEM_CONSUMABLE.l_Name));
        Assert.Equal(new[] { 1, 2, 3 }, CSV.GetColumnInts(COMPOUND_LIST.ia_MaterialPetPiece)[3053001]);
        Assert.Equal(2, CSV.GetRow(SheetName.ITEM_CONSUMABLE));
        // Sorted because the order GetIds returns is not part of the assertion.
        Assert.Equal(new[] { 10001, 10002 }, CSV.GetIds(SheetName.ITEM_CONSUMABLE).OrderBy(i => i));
        Assert.True(CSV.IsExistID(SheetName.ITEM_CONSUMABLE, 10002));
        Assert.False(CSV.IsExistID(SheetName.ITEM_CONSUMABLE, 10003));

        // Row 10002's negative int is a number cell, which LitJson cannot put into an int field.
        Dictionary<int, Consumable> rows = CSV.GetSheet<Consumable>(SheetName.ITEM_CONSUMABLE);
        Assert.Equal(new[] { 10001 }, rows.Keys);
        // One tuple compares every mapped field of the single surviving row.
        Assert.Equal(("Potion", "Heals", "icon_p", 5, 99.0), (rows[10001].l_Name, rows[10001].l_Tooltip, rows[10001].s_Icon, rows[10001].i_Default, rows[10001].i_MaxStack));
    }

    [Fact]
    public void ClassifiesItemsByIdRangeAndNamesThem()
    {
        // Id 10002 falls in the range that starts at 10000, which both helpers below resolve to
        // the ITEM_CONSUMABLE sheet.
        Assert.Equal(10000, CSV.GetItemType(10002));
        Assert.Equal((int)SheetName.ITEM_CONSUMABLE, CSV.GetItemTypeSheetNumber(10002));
        Assert.Equal(ItemType.ITEM_CONSUMABLE, CSVUtility.GetItemType(10002));
        Assert.Equal("Potion", CSVUtility.GetItemName(10001));
        Assert.Equal("icon_p", CSVUtility.GetItemIcon(10001));
        Assert.Equal("Heals", CSVUtility.GetItemTooltip(10001));
        // An unknown id gives an empty name instead of an exception.
        Assert.Equal("", CSVUtility.GetItemName(99999));

        // The sheet name matches regardless of case; an unknown column or sheet gives null.
        Assert.Equal(ITEM_CONSUMABLE.s_Icon, CSVUtility.SafeCast("item_consumable", "s_Icon"));
        Assert.Null(CSVUtility.SafeCast("ITEM_CONSUMABLE", "nothing"));
        Assert.Null(CSVUtility.SafeCast("NO_SUCH_SHEET", "i_Id"));
        Assert.Equal(typeof(SheetName), CSVUtility.GetType("SheetName"));
        Assert.Null(CSVUtility.GetType("NoSuchType"));
    }

    [Fact]
    public void ReadsTheChosenLanguageAndReloadsAnUnloadedSheet()
    {
        // The finally block puts KR back even if an assertion fails, so other tests keep reading
        // the default values.
        try
        {
            LanguageUtility.SetLanguageCode(LanguageCode.EN);
            CSV.Load();
            Assert.Equal("Potion EN", CSV.GetString(10001, ITEM_CONSUMABLE.l_Name));
            // The chosen language is persisted in PlayerPrefs under "LanguageCode".
            Assert.Equal("EN", PlayerPrefs.GetString("LanguageCode"));
        }
        finally
        {
            LanguageUtility.SetLanguageCode(LanguageCode.KR);
            CSV.Load();
        }
        Assert.Equal("Potion", CSV.GetString(10001, ITEM_CONSUMABLE.l_Name));

        // Unloading one sheet empties only its Table slot; the read below reloads it on demand.
        CSV.Unload(SheetName.COMPOUND_LIST);
        Assert.Null(CSV.Table[(int)SheetName.COMPOUND_LIST]);
        Assert.Equal(7, CSV.GetInt(3053001, COMPOUND_LIST.i_CompoundPet));
        Assert.NotNull(CSV.Table[(int)SheetName.COMPOUND_LIST]);
    }

    [Fact]
    public void ChecksumAddsTheHeaderHashBytesOfAllOrOfTheBattleModuleSheets()
    {
        long total = 0, battle = 0;
        foreach (string sheet in Enum.GetNames(typeof(SheetName)))
        {
            byte[] file = File.ReadAllBytes(Path.Combine(Application.dataPath, "Packages/CSV/sub", "CSV_" + sheet + ".bytes"));
            // Adds the 16 bytes that follow the first 14 of each sheet file, widened to long.
            long sum = file.Skip(14).Take(16).Sum(b => (long)b);
            total += sum;
            // A sheet counts toward the BattleModule sum when its LocaleSheetInfo value has the
            // lowest bit set.
            if ((CSV.LocaleSheetInfo[sheet] & 1) != 0)
                battle += sum;
        }
        Assert.Equal(total, CSV.GetCheckSum(CSV.CSVType.Total));
        Assert.Equal(battle, CSV.GetCheckSum(CSV.CSVType.BattleModule));
        Assert.NotEqual(total, battle);
    }

    [Fact]
    public void RefusesASheetWithBadMagicOrAWrongChecksum()
    {
        // A sheet with one row, id 430001, and no cells; its StartIndex comes back as that id.
        byte[] good = SheetWriter.Sheet("ITEM_NONE", null, (430001, new object[0]));
        Assert.Equal(430001, new CSVSheet(good).StartIndex);

        byte[] magic = (byte[])good.Clone();
        // Changing the second byte makes the constructor reject the data before it checks anything
        // else.
        magic[1] = (byte)'3';
        Assert.StartsWith("Wrong SheetData", Assert.Throws<Exception>(() => new CSVSheet(magic)).Message);

        byte[] body = (byte[])good.Clone();
        // Flipping the last body byte leaves the header intact, so the checksum comparison is what
        // fails.
        body[body.Length - 1] ^= 0xFF;
        Assert.Equal("Wrong Checksum", Assert.Throws<Exception>(() => new CSVSheet(body)).Message);
    }
}
