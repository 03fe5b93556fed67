// The host's part, played here instead of Unity: one prefab holding an F3 animation, run for a
// number of frames, with the mesh and the callbacks printed after each frame.
//   dotnet run --project example -- <sprite file> <Sheet|Scene|MultiScene> <clip> [frames] [seconds per frame]
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Returns 2 with a usage line when fewer than three arguments are given or the second is not
    /// an AniType name; Enum.TryParse also accepts a number, so "1" selects the member with that
    /// value.
    /// </summary>
    static int Main(string[] args)
    {
        if (args.Length < 3 || !Enum.TryParse(args[1], out F3Animation.AniType aniType))
        {
            Console.Error.WriteLine("usage: <sprite file> <Sheet|Scene|MultiScene> <clip> [frames] [seconds per frame]");
            return 2;
        }
        // Set before the parses below, so "0.25" reads the same under any host locale and the
        // printed numbers use a dot.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Defaults are five frames of a quarter second each; a non-numeric argument makes
        // int.Parse or float.Parse throw.
        int frames = args.Length > 3 ? int.Parse(args[3]) : 5;
        float step = args.Length > 4 ? float.Parse(args[4]) : 0.25f;

        // The sprite file goes where Resources.Load finds it.
        string project = Path.Combine(Path.GetTempPath(), "f3-example-" + Environment.ProcessId);
        // The project folder is named by process id, so parallel runs get separate folders; it is
        // deleted only if Main reaches its end.
        Application.dataPath = Path.Combine(project, "Assets");
        Application.persistentDataPath = Path.Combine(project, "Persistent");
        string resources = Path.Combine(Application.dataPath, "Resources");
        Directory.CreateDirectory(resources);
        File.Copy(args[0], Path.Combine(resources, Path.GetFileName(args[0])), true);
        // The resource name drops the extension, so "hero.f3" is loaded as "hero".
        string resourceName = Path.GetFileNameWithoutExtension(args[0]);

        var settings = new F3AniPropertyHolder { resourceName = resourceName, aniType = aniType, clipName = args[2] };

        GameObject go = BuildPrefab(settings);
        F3Animation ani = go.GetComponent<F3Animation>();
        ani.soundDelegate += (file, volume) => Console.WriteLine("  sound: " + file + " volume " + volume);
        ani.scriptDelegate += s => Console.WriteLine("  script: " + s.ScriptName + " \"" + s.Script + "\" track " + s.NowTrack + " at " + s.PlayTime + " ms");
        ani.playEndDelegate += clip => Console.WriteLine("  play end: " + clip);

        // Each frame advances the engine by step seconds, so five frames of 0.25 cover 1.25
        // seconds.
        for (int frame = 1; frame <= frames; frame++)
        {
            Console.WriteLine("frame " + frame);
            EngineHost.RunFrame(step);
            PrintMesh(ani, go);
        }
        Directory.Delete(project, true);
        return 0;
    }

    /// <summary>The prefab: MeshFilter, MeshRenderer, an F3Adapter whose serialized settings are set
    /// while the object is inactive, as Unity's serializer does, and SoundEventSample; then it wakes.</summary>
    public static GameObject BuildPrefab(F3AniPropertyHolder settings)
    {
        var go = new GameObject("F3 prefab");
        go.SetActive(false);
        go.AddComponent<MeshFilter>();
        go.AddComponent<MeshRenderer>();
        F3Adapter adapter = go.AddComponent<F3Adapter>();
        // propData is private, so reflection writes it; if the field were renamed, GetField would
        // return null and SetValue would throw.
        typeof(F3Adapter).GetField("propData", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(adapter, settings.CreateBinProperty());
        go.AddComponent<SoundEventSample>();
        go.SetActive(true);
        return go;
    }

    static void PrintMesh(F3Animation ani, GameObject go)
    {
        Mesh mesh = go.GetComponent<MeshFilter>().sharedMesh;
        Console.WriteLine("  time " + ani.deltaTime.ToString("0.###"));
        if (mesh == null)
        {
            Console.WriteLine("  no mesh");
            return;
        }
        Console.WriteLine("  vertices " + mesh.vertices.Length + ": " + string.Join(" ", mesh.vertices.Select(v => "(" + v.x.ToString("0.##") + "," + v.y.ToString("0.##") + ")")));
        Console.WriteLine("  uv: " + string.Join(" ", mesh.uv.Select(v => "(" + v.x.ToString("0.##") + "," + v.y.ToString("0.##") + ")")));
        // Distinct keeps one entry per colour, so a uniformly tinted mesh prints one value.
        Console.WriteLine("  colors: " + string.Join(" ", mesh.colors32.Select(c => c.r + "," + c.g + "," + c.b + "," + c.a).Distinct()));
        Material[] materials = go.GetComponent<MeshRenderer>().sharedMaterials;
        for (int i = 0; i < mesh.subMeshCount; i++)
        {
            // A submesh beyond the renderer's material array, or whose material has no texture,
            // prints only its triangles.
            Texture tex = i < materials.Length ? materials[i].mainTexture : null;
            // GetTriangles lists vertex indices three per triangle; an unclipped quad contributes
            // six.
            Console.WriteLine("  submesh " + i + ": triangles " + string.Join(",", mesh.GetTriangles(i)) + (tex != null ? "; texture " + tex.width + "x" + tex.height : ""));
        }
    }
}
