// Stand-in for Unity's PlayerPrefs: in memory; Save() writes them to the file named by the
// setting PLAYERPREFS when it is set, read at first use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> prefs;

        private static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, object>();
                    string path = Environment.GetEnvironmentVariable("PLAYERPREFS");
                    if (!string.IsNullOrEmpty(path) && File.Exists(path))
                    {
                        foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject())
                        {
                            prefs[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
                        }
                    }
                }
                return prefs;
            }
        }

        public static void SetInt(string key, int value)
        {
            Prefs[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Prefs.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Prefs.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Prefs.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Prefs.Remove(key);
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
        }

        /// <summary>
        /// The stub writes only when Save is called, and only if PLAYERPREFS is set, while Unity
        /// also writes preferences to disk by itself when the application quits.
        /// </summary>
        public static void Save()
        {
            string path = Environment.GetEnvironmentVariable("PLAYERPREFS");
            if (!string.IsNullOrEmpty(path))
            {
                File.WriteAllText(path, JsonSerializer.Serialize(Prefs));
            }
        }
    }
}
