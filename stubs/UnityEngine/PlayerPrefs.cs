// Stand-in for Unity 4's UnityEngine.PlayerPrefs: keys and values kept in Application.persistentDataPath/PlayerPrefs.txt,
// one key a line (key, tab, i/f/s, tab, value), read at the first use and written on Save() and at quit.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Values stay in memory and reach the file only on Save, which writes every key. DeleteAll
    /// likewise empties the file's contents only when Save or Quit follows.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, KeyValuePair<char, string>> values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        private static Dictionary<string, KeyValuePair<char, string>> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, KeyValuePair<char, string>>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length == 3 && parts[1].Length == 1)
                                values[parts[0]] = new KeyValuePair<char, string>(parts[1][0], parts[2]);
                        }
                }
                return values;
            }
        }

        private static string Get(string key, char type)
        {
            KeyValuePair<char, string> v;
            return Values.TryGetValue(key, out v) && v.Key == type ? v.Value : null;
        }

        private static void Set(string key, char type, string value)
        {
            Values[key] = new KeyValuePair<char, string>(type, value);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, 'i');
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, 's') ?? defaultValue;
        }

        public static void SetString(string key, string value)
        {
            // Tabs and line breaks become spaces here, unlike Unity, which stores the string as
            // given.
            Set(key, 's', value.Replace("\t", " ").Replace("\n", " ").Replace("\r", " "));
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, KeyValuePair<char, string>> v in Values)
                text.Append(v.Key).Append('\t').Append(v.Value.Key).Append('\t').Append(v.Value.Value).Append('\n');
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, text.ToString());
        }
    }
}
