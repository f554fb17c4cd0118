// Stand-in for Unity's engine (UnityEngine): small settings kept in a file in persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _Values = new Dictionary<string, object>();
        private static string _File;

        // The values of the current data folder; read again when VELTEVEX_DATA names another.
        private static Dictionary<string, object> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (file != _File)
                {
                    _File = file;
                    _Values = new Dictionary<string, object>();
                    if (File.Exists(file))
                    {
                        foreach (KeyValuePair<string, JsonElement> pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)))
                        {
                            int i;
                            if (pair.Value.ValueKind == JsonValueKind.String)
                            {
                                _Values[pair.Key] = pair.Value.GetString();
                            }
                            else if (pair.Value.TryGetInt32(out i) && !pair.Value.GetRawText().Contains("."))
                            {
                                _Values[pair.Key] = i;
                            }
                            else
                            {
                                _Values[pair.Key] = pair.Value.GetSingle();
                            }
                        }
                    }
                }
                return _Values;
            }
        }

        private static object Get(string key)
        {
            object value;
            return Values.TryGetValue(key, out value) ? value : null;
        }

        private static void Set(string key, object value)
        {
            // The file is written on every set, unlike Unity, which holds changes in memory until
            // Save is called or the application quits normally.
            Values[key] = value;
            Save();
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteAll() { Values.Clear(); Save(); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v = Get(key); return v is int ? (int)v : defaultValue; }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v = Get(key); return v is float ? (float)v : v is int ? (int)v : defaultValue; }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key) as string ?? defaultValue; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static void Save()
        {
            Dictionary<string, object> values = Values;
            File.WriteAllText(_File, JsonSerializer.Serialize(values));
        }
    }
}
