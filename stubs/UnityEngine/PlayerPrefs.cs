// Stand-in for Unity's PlayerPrefs: kept as JSON in PlayerPrefs.json under Application.persistentDataPath,
// written on every change. Loaded on first use and again whenever persistentDataPath changes.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // key -> [type ("s" or "i"), value]
        static Dictionary<string, string[]> sValues;
        static string sLoadedFile;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string[]> Values
        {
            get
            {
                if (sValues == null || sLoadedFile != FilePath)
                    Reload();
                return sValues;
            }
        }

        public static void Reload()
        {
            sLoadedFile = FilePath;
            sValues = File.Exists(sLoadedFile)
                ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(sLoadedFile))
                : new Dictionary<string, string[]>();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        static string Get(string key, string type)
        {
            string[] entry;
            return Values.TryGetValue(key, out entry) && entry[0] == type ? entry[1] : null;
        }

        static void Set(string key, string type, string value)
        {
            Values[key] = new string[] { type, value };
            // Each set rewrites the whole file at once in this stub; Unity keeps changes in memory
            // until Save is called or the application quits normally.
            Save();
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, "s") ?? defaultValue; }
        public static void SetString(string key, string value) { Set(key, "s", value ?? ""); }

        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, "i");
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }
        public static void SetInt(string key, int value) { Set(key, "i", value.ToString(CultureInfo.InvariantCulture)); }
    }
}
