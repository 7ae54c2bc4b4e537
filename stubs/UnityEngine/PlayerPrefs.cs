// Stand-in for the Unity engine's UnityEngine.PlayerPrefs: kept in the file PlayerPrefs.txt in
// Application.persistentDataPath, one entry a line: key, type (i, f or s) and value, separated by
// tabs, with backslash, tab and line breaks escaped. The file is written on each change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{

    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        /// <summary>
        /// The lock lets any thread read and write prefs. Unity throws when PlayerPrefs is used off
        /// the main thread.
        /// </summary>
        static readonly object s_Lock = new object();

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        internal static void Reload() { lock (s_Lock) s_Values = null; }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return s_Values;
                foreach (var line in File.ReadAllLines(FilePath, Encoding.UTF8))
                {
                    var parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    string key = Unescape(parts[0]), value = Unescape(parts[2]);
                    switch (parts[1])
                    {
                        case "i": if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) s_Values[key] = i; break;
                        case "f": if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) s_Values[key] = f; break;
                        default: s_Values[key] = value; break;
                    }
                }
                return s_Values;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        static void Set(string key, object value) { lock (s_Lock) { Values[key] = value; Save(); } }
        static T Get<T>(string key, T defaultValue) { lock (s_Lock) return Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue; }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? string.Empty);
        public static int GetInt(string key) => Get(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static float GetFloat(string key) => Get(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public static string GetString(string key) => Get(key, string.Empty);
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static bool HasKey(string key) { lock (s_Lock) return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (s_Lock) { if (Values.Remove(key)) Save(); } }
        public static void DeleteAll() { lock (s_Lock) { Values.Clear(); Save(); } }

        public static void Save()
        {
            lock (s_Lock)
            {
                if (s_Values == null) return;
                var sb = new StringBuilder();
                foreach (var pair in s_Values)
                {
                    string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                    string value = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : pair.Value is int i ? i.ToString(CultureInfo.InvariantCulture) : (string)pair.Value;
                    sb.Append(Escape(pair.Key)).Append('\t').Append(type).Append('\t').Append(Escape(value)).Append('\n');
                }
                File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
            }
        }
    }
}
