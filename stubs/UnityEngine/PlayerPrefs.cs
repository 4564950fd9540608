// Stand-in for UnityEngine.PlayerPrefs (Unity 5): kept in memory, and in the file the host names, as Unity keeps them
// on disk between launches.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // The file the values are kept in; with none (the tests) they live in memory only.
        public static string FilePath;
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
            save();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            save();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        }

        // A new launch: forgets the values in memory and reads the file's, if there is one.
        internal static void Load()
        {
            values.Clear();
            if (FilePath == null || !File.Exists(FilePath))
                return;
            foreach (KeyValuePair<string, JsonElement> pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
                values[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? pair.Value.GetInt32() : pair.Value.GetString();
        }

        private static void save()
        {
            if (FilePath == null)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
    }
}
