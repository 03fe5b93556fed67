// Stand-in for the Unity engine (UnityEngine): time, application paths, console, player
// preferences and resources. Resources are files under dataPath/Resources; preferences live in
// memory; the clock moves only through EngineHost.RunFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }

        internal static void Advance(float delta)
        {
            deltaTime = delta;
            unscaledTime += delta;
            realtimeSinceStartup += delta;
        }
    }

    public enum RuntimePlatform
    {
        Android = 11,
        LinuxPlayer = 13,
    }

    /// <summary>The host may set every value here (Unity's own are read-only).</summary>
    public static class Application
    {
        public static bool isPlaying { get; set; } = true;
        public static bool isEditor { get; set; }
        public static string dataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Assets").Replace('\\', '/');
        public static string persistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData").Replace('\\', '/');
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static string bundleIdentifier { get; set; } = "com.example.game";
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue) { return s_values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

        public static bool HasKey(string key) { return s_values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { s_values[key] = value; }
        public static void SetFloat(string key, float value) { s_values[key] = value; }
        public static void SetString(string key, string value) { s_values[key] = value; }
        public static void DeleteKey(string key) { s_values.Remove(key); }
        public static void DeleteAll() { s_values.Clear(); }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_bytes;

        /// <summary>The loader's way in (Unity builds these from imported files).</summary>
        public TextAsset(byte[] bytes) { m_bytes = bytes; }

        public byte[] bytes { get { return m_bytes; } }
    }

    public static class Resources
    {
        /// <summary>Reads dataPath/Resources/path with any extension; as in Unity, the path names
        /// no extension.</summary>
        public static Object Load(string path)
        {
            string full = Path.Combine(Application.dataPath, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            string name = Path.GetFileName(full);
            string[] found = Directory.Exists(dir) ? Array.FindAll(Directory.GetFiles(dir, name + ".*"), f => Path.GetFileNameWithoutExtension(f) == name) : new string[0];
            if (found.Length == 0)
                return null;
            full = found[0];
            string fileName = Path.GetFileName(full);
            int dot = fileName.IndexOf('.');
            // Any file, text or image, comes back as a TextAsset named after the part of its file
            // name before the first dot. Unity returns the imported asset's own type instead, such
            // as a Texture2D for an image.
            return new TextAsset(File.ReadAllBytes(full)) { name = dot > 0 ? fileName.Substring(0, dot) : fileName };
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = Load(path);
            return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }

        /// <summary>
        /// Does nothing here; Unity unloads the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
}

namespace UnityEngine.Internal
{
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class DefaultValueAttribute : Attribute
    {
        public DefaultValueAttribute(string value) { Value = value; }
        public object Value { get; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
}
