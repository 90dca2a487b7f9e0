// Stands in for the Unity engine: Debug, Time, Screen, Input, Application, PlayerPrefs, scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.Out.WriteLine("Exception: " + e);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720, unlike Unity, which reports the real window or screen
        /// size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }
    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public enum KeyCode { Return = 13, Escape = 27 }

    public static class Input
    {
        static HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; private set; }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        // Stand-in only: the pointer position in screen pixels; a key that is down for the next frame only.
        public static void SetMousePosition(Vector3 p) => mousePosition = p;
        public static void PressKey(KeyCode key) => pending.Add(key);
        internal static void BeginFrame() { down = pending; pending = new HashSet<KeyCode>(); }
        internal static void EndFrame() => down.Clear();
        internal static void Clear() { pending.Clear(); down.Clear(); mousePosition = Vector3.zero; }
    }

    public static class Application
    {
        static string dataPath;
        public static string identifier { get; set; } = "com.example.fishshoot";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        // Stand-in: settable (the example's --data); default a folder under the temp dir.
        public static string persistentDataPath
        {
            get { dataPath ??= Path.Combine(Path.GetTempPath(), "unity-standin"); Directory.CreateDirectory(dataPath); return dataPath; }
            set => dataPath = value;
        }
        public static string lastOpenedURL { get; private set; }
        public static void OpenURL(string url) { lastOpenedURL = url; Console.Out.WriteLine("OpenURL " + url); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs != null && loadedFrom == FilePath) return prefs;
                loadedFrom = FilePath;
                prefs = new Dictionary<string, string>();
                if (File.Exists(loadedFrom))
                    foreach (var line in File.ReadAllLines(loadedFrom))
                    {
                        int i = line.IndexOf('\t');
                        if (i > 0) prefs[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
                    }
                return prefs;
            }
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s) => System.Text.RegularExpressions.Regex.Unescape(s);
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue;
        /// <summary>
        /// Every SetInt writes the whole file to disk at once. Unity only guarantees a write on
        /// Save or on quitting.
        /// </summary>
        public static void SetInt(string key, int value) { Prefs[key] = value.ToString(); Save(); }
        public static void Save() => File.WriteAllLines(FilePath, Prefs.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
    }
}
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame, like Unity.
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
