// Plain stand-in for the Unity engine: application info, scenes, stored preferences and the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath;
        public static string identifier = "com.example.ludo";
        public static string version = "1.0";

        /// <summary>The GAME_DATA_DIR setting, else a folder in the user's application data.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    if (string.IsNullOrEmpty(dataPath))
                        dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ludo-game");
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            // Unity's persistentDataPath is read-only. This setter is extra, and it also drops the
            // cached PlayerPrefs so they are read again from the new folder.
            set { dataPath = value; PlayerPrefs.Reload(); }
        }

        /// <summary>
        /// Unity ignores Quit in the editor and closes the player otherwise. Here it only logs and
        /// sets Host.QuitRequested, which stops Host.RunFrames before its next frame.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Host.QuitRequested = true;
        }

        /// <summary>
        /// Opens nothing, unlike Unity, which hands the URL to the system browser; the URL is only
        /// printed.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine(exception); }
    }

    /// <summary>Kept in PlayerPrefs.json under persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Reload() { store = null; }

        static Store Data
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return store;
            }
        }

        static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data)); }

        public static int GetInt(string key, int defaultValue) { return Data.Ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { return Data.Floats.TryGetValue(key, out float v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue) { return Data.Strings.TryGetValue(key, out string v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }

        public static void SetInt(string key, int value) { Remove(key); Data.Ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); Data.Floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); Data.Strings[key] = value; Save(); }

        public static void DeleteKey(string key) { Remove(key); Save(); }

        public static void DeleteAll() { store = new Store(); Save(); }

        static void Remove(string key) { Data.Ints.Remove(key); Data.Floats.Remove(key); Data.Strings.Remove(key); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is built at the end of the frame from the builder the host registered.</summary>
        public static void LoadScene(string sceneName) { Host.RequestLoad(sceneName); }
    }
}

namespace UnityEngine.Networking
{
    // Nothing in it is called; the namespace is imported by a script.
    internal static class NetworkingNamespace { }
}
