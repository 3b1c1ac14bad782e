// Stand-in for Unity's PlayerPrefs (UnityEngine): keys kept in PlayerPrefs.json under
// Application.persistentDataPath, read on first use and written through on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Values are kept with their kind: "s:text" for strings, "i:42" for ints.
        private static Dictionary<string, string> sValues;
        private static string sLoadedFrom;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                string path = FilePath;
                if (sValues == null || sLoadedFrom != path)
                {
                    sLoadedFrom = path;
                    sValues = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                        : new Dictionary<string, string>();
                }
                return sValues;
            }
        }

        private static void Set(string key, string value)
        {
            Values[key] = value;
            // Every change is written to disk at once here (DeleteKey too), whereas Unity keeps
            // changes in memory until Save is called or the application quits.
            Save();
        }

        public static void Save()
        {
            var values = Values;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        public static void SetString(string key, string value)
        {
            Set(key, "s:" + value);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "i:" + value);
        }

        /// <summary>The string kept under key, or "" if there is none.</summary>
        public static string GetString(string key)
        {
            return Values.TryGetValue(key, out var v) && v.StartsWith("s:") ? v.Substring(2) : "";
        }

        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out var v) && v.StartsWith("i:") && int.TryParse(v.Substring(2), out int i) ? i : 0;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Save();
            }
        }
    }
}
