/*
 * Checks RTDebug's two outputs. Under the Log flag, messages go to the console with Warning and
 * Error prefixes; under WriteFile, they go to a dated file under persistentDataPath/DebugLog with
 * a time header and the calling test method. The flag is reset to None in the finally block.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class RTDebugTests
{
    [Fact]
    public void LogsReachTheConsoleAndTheDailyFileAndWriteFileLogWritesTheNamedFile()
    {
        Fixture.EditMode();
        string dir = Path.Combine(Application.persistentDataPath, "DebugLog");
        // The daily file's name uses today's date, and any existing file is deleted first so its
        // contents come only from this test.
        string daily = Path.Combine(dir, DateTime.Now.ToString("yyyy-MM-dd") + "_SA_Log.txt");
        if (File.Exists(daily)) File.Delete(daily);
        var console = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(console);
        try
        {
            RTDebug.SetDebugFlag(RTDebug.DebugFlag.Log);
            RTDebug.Log("hello {0}", 1);
            RTDebug.LogWarning("careful");
            RTDebug.LogError((object)"broken");
            // Under the Log flag, nothing reaches the file.
            Assert.False(File.Exists(daily));

            RTDebug.SetDebugFlag(RTDebug.DebugFlag.WriteFile);
            RTDebug.LogError("to file {0}", "only");
        }
        finally
        {
            Console.SetOut(old);
            RTDebug.SetDebugFlag(RTDebug.DebugFlag.None);
        }
        // Only the three Log-flag messages reach the console; the error logged under WriteFile
        // does not.
        Assert.Equal("hello 1\nWarning: careful\nError: broken\n", console.ToString().Replace("\r", ""));
        string text = File.ReadAllText(daily);
        Assert.StartsWith("Time : ", text);
        Assert.Contains("\r\nLogError : to file only", text);
        Assert.Contains("RTDebugTests:LogsReachTheConsole", text);

        // append false overwrites named.txt, and true adds to it.
        RTDebug.WriteFileLog("first", "named.txt", false);
        RTDebug.WriteFileLog("second", "named.txt", true);
        Assert.Equal("first\nsecond\n", File.ReadAllText(Path.Combine(dir, "named.txt")).Replace("\r", ""));
    }
}
