// Stand-in for NGUI's Localization (the NGUI plug-in is not available here): the string table read
// from the TextAsset "Localization" (Resources/Localization.txt), a CSV whose first line is
// `KEY,<language>,<language>...` and whose other lines are `key,<text>,<text>...`. Get answers the
// text of the selected language, or the key itself when there is none.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
    static string[] mLanguages;
    static int mLanguageIndex = -1;
    static string mLanguage;
    static bool mLoaded = false;

    /// <summary>Whether the language has been chosen (by the game or from the saved setting).</summary>
    public static bool localizationHasBeenSet = false;

    /// <summary>The languages the table has columns for.</summary>
    public static string[] knownLanguages
    {
        get
        {
            Load();
            return mLanguages;
        }
    }

    /// <summary>The selected language; setting it selects its column, saves it and re-localizes
    /// the UI (OnLocalize to everything under the UI roots).</summary>
    public static string language
    {
        get
        {
            if (string.IsNullOrEmpty(mLanguage)) SelectSaved();
            return mLanguage;
        }
        set
        {
            localizationHasBeenSet = true;
            if (mLanguage != value) SelectLanguage(value);
        }
    }

    /// <summary>The text of key in the selected language, or key when it has none.</summary>
    public static string Get(string key)
    {
        if (!localizationHasBeenSet) SelectSaved();
        if (key == null) return null;
        string[] vals;
        if (mLanguageIndex != -1 && mDictionary.TryGetValue(key, out vals) && mLanguageIndex < vals.Length)
            return vals[mLanguageIndex];
        return key;
    }

    static void SelectSaved()
    {
        localizationHasBeenSet = true;
        SelectLanguage(PlayerPrefs.GetString("Language", "English"));
    }

    static bool SelectLanguage(string value)
    {
        Load();
        if (mLanguages == null || mLanguages.Length == 0) return false;
        int index = System.Array.IndexOf(mLanguages, value);
        if (index < 0)
        {
            // A language the table lacks keeps the selected one (the first one if none is).
            if (mLanguageIndex != -1) return false;
            index = 0;
        }
        mLanguageIndex = index;
        mLanguage = mLanguages[index];
        PlayerPrefs.SetString("Language", mLanguage);
        foreach (UIRoot root in UIRoot.list.ToArray())
            if (root != null) root.BroadcastMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
        return mLanguage == value;
    }

    static void Load()
    {
        if (mLoaded) return;
        mLoaded = true;
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null)
        {
            Debug.LogWarning("Localization: no Localization text asset");
            return;
        }
        List<List<string>> rows = ReadCSV(asset.text);
        if (rows.Count == 0) return;
        List<string> header = rows[0];
        mLanguages = header.GetRange(1, header.Count - 1).ToArray();
        for (int r = 1; r < rows.Count; ++r)
        {
            List<string> row = rows[r];
            if (row.Count == 0 || string.IsNullOrEmpty(row[0])) continue;
            string[] vals = new string[mLanguages.Length];
            for (int i = 0; i < vals.Length; ++i)
                vals[i] = i + 1 < row.Count ? row[i + 1] : "";
            mDictionary[row[0]] = vals;
        }
    }

    /// <summary>Splits CSV text into rows of fields: quoted fields may hold commas, line breaks and
    /// doubled quotes; a literal \n in a field is a line break.</summary>
    static List<List<string>> ReadCSV(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        bool any = false;
        int i = 0;
        if (text.Length > 0 && text[0] == '\uFEFF') i = 1;
        for (; i < text.Length; ++i)
        {
            char c = text[i];
            if (quoted)
            {
                if (c == '"')
                {
                    if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); ++i; }
                    else quoted = false;
                }
                else field.Append(c);
                continue;
            }
            if (c == '"' && field.Length == 0) { quoted = true; any = true; }
            else if (c == ',') { row.Add(Unescape(field)); field.Length = 0; any = true; }
            else if (c == '\r') { }
            else if (c == '\n')
            {
                if (any || field.Length > 0) row.Add(Unescape(field));
                if (row.Count > 0) rows.Add(row);
                row = new List<string>();
                field.Length = 0;
                any = false;
            }
            else { field.Append(c); any = true; }
        }
        if (any || field.Length > 0) row.Add(Unescape(field));
        if (row.Count > 0) rows.Add(row);
        return rows;
    }

    static string Unescape(StringBuilder field)
    {
        return field.ToString().Replace("\\n", "\n");
    }
}
