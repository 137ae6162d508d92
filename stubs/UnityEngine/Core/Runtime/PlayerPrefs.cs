// Stand-in for the Unity engine (not rebuilt): PlayerPrefs kept in a JSON file under the persistent-data folder.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values = new Dictionary<string, object>();
        static string FilePath => string.IsNullOrEmpty(Player.PersistentDataPath) ? null : Path.Combine(Player.PersistentDataPath, "PlayerPrefs.json");

        internal static void Reload()
        {
            s_Values = new Dictionary<string, object>();
            var f = FilePath;
            if (f != null && File.Exists(f))
                s_Values = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(f)) ?? s_Values;
        }

        public static void Save()
        {
            var f = FilePath;
            if (f == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(f));
            File.WriteAllText(f, JsonConvert.SerializeObject(s_Values, Formatting.Indented));
        }

        /// <summary>
        /// Every set writes the file at once here; Unity keeps changes in memory until Save is
        /// called or the application quits.
        /// </summary>
        static void Set(string key, object v) { s_Values[key] = v; Save(); }
        public static void SetInt(string key, int value) => Set(key, (long)value);
        public static int GetInt(string key, int defaultValue) => s_Values.TryGetValue(key, out var v) && v is long l ? (int)l : defaultValue;
    }
}
