using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// One temporary project folder for the whole run: sheets, resources and persistent data.
static class Fixture
{
    public static readonly string Root = MakeRoot();

    static string MakeRoot()
    {
        string root = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        SheetWriter.WriteAll(Path.Combine(root, "Assets"));
        return root;
    }

    /// <summary>Puts the engine stand-in in edit mode over the test folder.</summary>
    public static void EditMode()
    {
        Application.isPlaying = false;
        Application.isEditor = false;
        Application.dataPath = Path.Combine(Root, "Assets");
        Application.persistentDataPath = Path.Combine(Root, "Persistent");
    }
}
