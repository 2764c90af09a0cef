// Stand-in for Unity's UnityEngine.PlayerPrefs (engine not available here): the persistent
// key/value store, kept in the file PlayerPrefs.txt in Application.persistentDataPath (the GAME_DATA
// folder). Changes are written by Save, and also at the end of each frame they happen in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Only int and string values are kept here. Unity's PlayerPrefs also has SetFloat, GetFloat,
    /// HasKey, DeleteKey and DeleteAll, which this stub lacks.
    /// </summary>
    public sealed class PlayerPrefs
    {
        static Dictionary<string, KeyValuePair<char, string>> s_Values;
        static bool s_Dirty;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, KeyValuePair<char, string>> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, KeyValuePair<char, string>>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length != 3 || parts[0].Length != 1) continue;
                        s_Values[Uri.UnescapeDataString(parts[1])] =
                            new KeyValuePair<char, string>(parts[0][0], Uri.UnescapeDataString(parts[2]));
                    }
                }
                return s_Values;
            }
        }

        static void Set(string key, char type, string value)
        {
            Values[key] = new KeyValuePair<char, string>(type, value);
            s_Dirty = true;
        }

        static bool TryGet(string key, char type, out string value)
        {
            KeyValuePair<char, string> v;
            if (key != null && Values.TryGetValue(key, out v) && v.Key == type)
            {
                value = v.Value;
                return true;
            }
            value = null;
            return false;
        }

        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            string s;
            return TryGet(key, 'i', out s) ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetString(string key, string value) { Set(key, 's', value ?? string.Empty); }

        public static string GetString(string key) { return GetString(key, string.Empty); }

        public static string GetString(string key, string defaultValue)
        {
            string s;
            return TryGet(key, 's', out s) ? s : defaultValue;
        }

        public static void Save()
        {
            if (s_Values == null) return;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, KeyValuePair<char, string>> kv in s_Values)
            {
                sb.Append(kv.Value.Key).Append('\t').Append(Uri.EscapeDataString(kv.Key)).Append('\t')
                  .Append(Uri.EscapeDataString(kv.Value.Value)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
            s_Dirty = false;
        }

        /// <summary>
        /// Unity itself writes unsaved preferences to disk when the application quits, not frame by
        /// frame. Here any change is written as soon as this is called with s_Dirty set.
        /// </summary>
        internal static void FlushIfDirty()
        {
            if (s_Dirty) Save();
        }
    }
}
