// Stand-in for UnityEngine.PlayerPrefs: typed key/value pairs kept in persistentDataPath/playerprefs.json,
// read on first use and written on every change and on Save.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using StandIn;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        internal class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static Store store;

        static string FilePath => Path.Combine(Engine.PersistentDataPath ?? ".", "playerprefs.json");

        static Store Data
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue) => Data.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue) => Data.strings.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value; Save(); }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            // The whole store is written at each call; Unity's setters change only memory and
            // write to disk on Save or when the application quits.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }

        static void Remove(string key) { Data.ints.Remove(key); Data.strings.Remove(key); }

        internal static void Reset() => store = null;
    }
}
