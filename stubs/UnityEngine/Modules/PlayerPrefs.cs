// Stand-in for Unity's UnityEngine.PlayerPrefs (engine not available here): keys kept in playerprefs.json in Application.persistentDataPath, written on every change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        public const string FileName = "playerprefs.json";

        private static Store s_store;
        private static string s_path;

        // Stand-in only: forgets what was read, so the next call reads the file again (e.g. after GAME_DATA_DIR changes).
        public static void Reload() { s_store = null; s_path = null; }

        // Loaded on first use, and again whenever the data folder has moved.
        private static Store Data
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, FileName);
                if (s_store == null || path != s_path)
                {
                    s_path = path;
                    s_store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
                }
                return s_store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;

        public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value ?? ""; Save(); }

        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);

        public static void DeleteKey(string key) { Remove(key); Save(); }
        public static void DeleteAll() { s_store = new Store(); Save(); }

        public static void Save()
        {
            Store store = Data;
            string tmp = s_path + ".tmp";
            File.WriteAllText(tmp, JsonConvert.SerializeObject(store, Formatting.Indented));
            File.Move(tmp, s_path, true);
        }

        // A key holds one type at a time.
        private static void Remove(string key)
        {
            Store d = Data;
            d.ints.Remove(key); d.floats.Remove(key); d.strings.Remove(key);
        }
    }
}
