// Stand-in for UnityEngine's runtime services: Time, Input, Debug, Application, Screen, PlayerPrefs
// (kept in the file that UNITY_PLAYERPREFS names) and SceneManager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Escape
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        internal static float time;
    }

    public static class Input
    {
        internal static KeyCode down;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == down;
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Print(message?.ToString());
        public static void LogWarning(object message) => Host.Print("Warning: " + message);
        public static void LogError(object message) => Host.Print("Error: " + message);
    }

    public static class Application
    {
        public static string identifier => Environment.GetEnvironmentVariable("UNITY_APP_IDENTIFIER") ?? "com.example.mergeblocks";

        /// <summary>No browser here: the URL is printed.</summary>
        public static void OpenURL(string url) => Host.Print("OpenURL: " + url);
    }

    public static class Screen
    {
        /// <summary>UNITY_SCREEN_DPI, or 0 when unknown, as Unity reports it.</summary>
        public static float dpi => float.TryParse(Environment.GetEnvironmentVariable("UNITY_SCREEN_DPI"), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> data;
        static string loaded;

        static string FilePath => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "playerprefs.txt";

        static Dictionary<string, string> Data
        {
            get
            {
                // Rereads the store whenever UNITY_PLAYERPREFS names another file, so each path
                // acts as its own store; Unity keeps one fixed store.
                if (data == null || loaded != FilePath)
                {
                    loaded = FilePath;
                    data = File.Exists(loaded) ? File.ReadAllLines(loaded).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                }
                return data;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetString(string key, string value)
        {
            Data[key] = value;
            // Rewrites the whole file on every set, whereas Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            File.WriteAllLines(loaded, data.Select(p => p.Key + "\t" + p.Value));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The load happens at the end of the current frame.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!Host.HasScene(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Host.pendingScene = sceneName;
        }
    }
}
