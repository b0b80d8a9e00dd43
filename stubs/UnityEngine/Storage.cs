// Stand-in for Unity's PlayerPrefs (kept in a file in persistentDataPath) and JsonUtility (public
// fields, through System.Text.Json).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string File => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, int> Read() =>
            System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, int>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, int>();

        static void Write(Dictionary<string, int> prefs)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(prefs));
        }

        public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            // Every SetInt and DeleteKey writes the file at once, while Unity keeps changes in
            // memory until PlayerPrefs.Save or quit.
            Write(prefs);
        }

        public static void DeleteKey(string key)
        {
            Dictionary<string, int> prefs = Read();
            if (prefs.Remove(key))
                Write(prefs);
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
