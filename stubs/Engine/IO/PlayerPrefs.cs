// Stand-in for the Unity engine: PlayerPrefs kept in a JSON file (setting STANDIN_PREFS), and SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string file;
        static bool dirty, hooked;

        internal static string FilePath { get { return Path.GetFullPath(Environment.GetEnvironmentVariable("STANDIN_PREFS") ?? "standin.prefs"); } }

        static Store S
        {
            get
            {
                if (store != null) return store;
                file = FilePath;
                store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
                // Unsaved changes are written when the process exits. Unity writes them as the
                // application quits.
                if (!hooked) { hooked = true; AppDomain.CurrentDomain.ProcessExit += (s, e) => Save(); }
                return store;
            }
        }

        static void Remove(string key) { S.Ints.Remove(key); S.Floats.Remove(key); S.Strings.Remove(key); dirty = true; }

        public static int GetInt(string key, int defaultValue = 0) { return S.Ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return S.Floats.TryGetValue(key, out float v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return S.Strings.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Remove(key); S.Ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); S.Floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); S.Strings[key] = value ?? ""; }
        public static bool HasKey(string key) { return S.Ints.ContainsKey(key) || S.Floats.ContainsKey(key) || S.Strings.ContainsKey(key); }
        public static void DeleteKey(string key) { Remove(key); }
        public static void DeleteAll() { S.Ints.Clear(); S.Floats.Clear(); S.Strings.Clear(); dirty = true; }

        public static void Save()
        {
            if (store == null || !dirty) return;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(store));
            dirty = false;
        }

        /// <summary>Writes pending changes and forgets them: the next call reads the file STANDIN_PREFS names then.</summary>
        internal static void Unload() { Save(); store = null; }
    }

    public static class SystemInfo
    {
        static string id;

        /// <summary>STANDIN_DEVICE_ID, else a GUID kept in a file beside the prefs file.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("STANDIN_DEVICE_ID");
                if (!string.IsNullOrEmpty(env)) return env;
                if (id != null) return id;
                string path = PlayerPrefs.FilePath + ".device";
                id = File.Exists(path) ? File.ReadAllText(path).Trim() : "";
                if (id.Length == 0)
                {
                    id = Guid.NewGuid().ToString("N");
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllText(path, id);
                }
                return id;
            }
        }

        internal static void Forget() { id = null; }
    }

    public static partial class EngineHost
    {
        static partial void ResetIO()
        {
            PlayerPrefs.Unload();
            SystemInfo.Forget();
            Resources.Forget();
            StandInRunner.Clear();
            LeanTween.Clear();
            UnityEngine.Purchasing.StandInStore.Pays = false;
            AMEvents.Ad.Clear();
            AssetBundles.AssetBundleManager.Clear();
        }
    }
}
