// Stand-in for the Unity engine's PlayerPrefs: keys kept in one JSON file in the data folder
// (EngineHost.DataPath), written at every change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, JValue> values;

        static string FilePath { get { return Path.Combine(EngineHost.DataPath, "PlayerPrefs.json"); } }

        internal static void Reload()
        {
            values = new Dictionary<string, JValue>();
            if (!File.Exists(FilePath)) return;
            JObject o = JObject.Parse(File.ReadAllText(FilePath));
            foreach (KeyValuePair<string, JToken> p in o) values[p.Key] = (JValue)p.Value;
        }

        static Dictionary<string, JValue> Values
        {
            get { if (values == null) Reload(); return values; }
        }

        static void Write()
        {
            JObject o = new JObject();
            foreach (KeyValuePair<string, JValue> p in Values) o[p.Key] = p.Value;
            File.WriteAllText(FilePath, o.ToString(Formatting.Indented));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out JValue v) && v.Type == JTokenType.Integer ? (int)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out JValue v) && v.Type == JTokenType.String ? (string)v : defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = new JValue(value); Write(); }
        public static void SetString(string key, string value) { Values[key] = new JValue(value); Write(); }

        public static void DeleteKey(string key) { Values.Remove(key); Write(); }
        public static void DeleteAll() { Values.Clear(); Write(); }
    }
}
