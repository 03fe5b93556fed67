/*
 * Tests FilePrefs, which keeps preferences in a binary file under persistentDataPath: a count
 * followed by key and value strings. The first start is captured once in a static field, before
 * any test can create the file, and every test's constructor rechecks it. The tests then set,
 * read, save, delete and autosave through the static API and read the file back directly.
 */
using System;
using System.IO;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

public class FilePrefsTests
{
    static readonly string Dir = Path.Combine(Fixture.Root, "Prefs");
    static string FileName => Path.Combine(Dir, "filePrefs.fps");

    // FilePrefs starts once per process: with no file, it copies the listed PlayerPrefs keys. A key
    // it did not copy is read from PlayerPrefs, as HasKey finds it there.
    static readonly (bool hadFile, string listed, string notListed) FirstStart = Start();

    /// <summary>
    /// Seeds PlayerPrefs, lets HasKey trigger the FilePrefs start, then changes LanguageCode in
    /// PlayerPrefs. Reading KR back shows the value was copied at start, while NotListed still
    /// comes from PlayerPrefs. LanguageCode is set back to KR afterwards.
    /// </summary>
    static (bool, string, string) Start()
    {
        Fixture.EditMode();
        Application.persistentDataPath = Dir;
        PlayerPrefs.SetString("LanguageCode", "KR");
        PlayerPrefs.SetString("NotListed", "x");
        bool hadFile = File.Exists(FileName);
        FilePrefs.HasKey("LanguageCode");
        PlayerPrefs.SetString("LanguageCode", "EN");
        var seen = (hadFile, FilePrefs.GetString("LanguageCode"), FilePrefs.GetString("NotListed"));
        PlayerPrefs.SetString("LanguageCode", "KR");
        return seen;
    }

    public FilePrefsTests()
    {
        Fixture.EditMode();
        Directory.CreateDirectory(Dir);
        Application.persistentDataPath = Dir;
        // hadFile is false because Fixture.Root is a new temporary folder on each run.
        Assert.Equal((false, "KR", "x"), FirstStart);
    }

    /// <summary>
    /// Reads the layout BinaryWriter produces: an Int32 count, then that many key/value pairs of
    /// length-prefixed strings.
    /// </summary>
    static (int count, string[] pairs) ReadFile()
    {
        using (var r = new BinaryReader(File.OpenRead(FileName)))
        {
            int n = r.ReadInt32();
            var pairs = new string[n * 2];
            for (int i = 0; i < pairs.Length; i++) pairs[i] = r.ReadString();
            return (n, pairs);
        }
    }

    [Fact]
    public void SetsGetsSavesAndDeletesAfterAFirstStartThatCopiedTheListedKeys()
    {
        FilePrefs.DeleteAll();
        PlayerPrefs.SetString("NotListed", "x");
        FilePrefs.SetInt("level", 7);
        FilePrefs.SetFloat("volume", 0.5f);
        FilePrefs.SetString("name", "kim");
        Assert.Equal((7, 0.5f, "kim"), (FilePrefs.GetInt("level"), FilePrefs.GetFloat("volume"), FilePrefs.GetString("name")));
        Assert.Equal(3, FilePrefs.GetInt("missing", 3));
        Assert.True(FilePrefs.HasKey("level"));
        // NotListed exists only in PlayerPrefs, yet HasKey reports it.
        Assert.True(FilePrefs.HasKey("NotListed"));
        Assert.False(FilePrefs.HasKey("missing"));

        FilePrefs.Save();
        Assert.Equal(3, ReadFile().count);
        // Values are stored as text in insertion order, with the float written by the current
        // culture's ToString.
        Assert.Equal(new[] { "level", "7", "volume", 0.5f.ToString(), "name", "kim" }, ReadFile().pairs);

        FilePrefs.DeleteKey("level");
        Assert.False(FilePrefs.HasKey("level"));
        // DeleteKey rewrites the file itself, with no Save call.
        Assert.Equal(2, ReadFile().count);

        FilePrefs.DeleteAll();
        Assert.False(File.Exists(FileName));
        // DeleteAll removes the file and also clears PlayerPrefs.
        Assert.False(PlayerPrefs.HasKey("NotListed"));
        Assert.False(FilePrefs.HasKey("name"));

        // A start over a file cut short keeps the entries read before the cut; a fresh copy of the
        // game's assembly gives FilePrefs that start.
        File.WriteAllBytes(FileName, new byte[] { 2, 0, 0, 0, 1, (byte)'a', 1, (byte)'1', 1, (byte)'b' });
        // A collectible AssemblyLoadContext loads a separate copy of the assembly with fresh
        // static state, so its FilePrefs starts over the cut file. That file declares two entries
        // but holds only a, 1 and b, and GetString is called by reflection.
        Type fresh = new AssemblyLoadContext("start", true).LoadFromAssemblyPath(typeof(FilePrefs).Assembly.Location).GetType("FilePrefs");
        Assert.Equal("1", fresh.GetMethod("GetString", new[] { typeof(string) }).Invoke(null, new object[] { "a" }));
        File.Delete(FileName);
    }

    [Fact]
    public void UpdateSavesAChangeOnceTheLoopsSecondHasPassed()
    {
        // Calling Update directly saves the pending change at once.
        FilePrefs.SetInt("autosaved", 1);
        FilePrefs.Update();
        Assert.Equal("1", FilePrefs.GetString("autosaved"));
        Assert.Contains("autosaved", ReadFile().pairs);

        FilePrefs.SetInt("autosaved", 2);
        // Three 0.25 s frames add up to 0.75 s, under a second, so the file still holds 1; the
        // fourth frame reaches 1 s and writes 2.
        for (int i = 0; i < 3; i++)
            EngineHost.RunFrame(0.25f);
        int at = System.Array.IndexOf(ReadFile().pairs, "autosaved");
        Assert.Equal("1", ReadFile().pairs[at + 1]);
        EngineHost.RunFrame(0.25f);
        Assert.Equal("2", ReadFile().pairs[at + 1]);
    }
}
