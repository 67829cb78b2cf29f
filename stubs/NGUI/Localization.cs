// Stand-in for NGUI's Localization as the game's copy extended it (NGUI library): texts from the TextAsset
// "Localization" (Resources/Localization.csv, first row KEY,<language>...), the language kept in PlayerPrefs
// "Language" and announced with "OnLocalize" to every active script, Get(key, languageIndex) and GetFont(), a
// placeholder font per language.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    private static string[] mLanguages;
    private static Dictionary<string, string[]> mTexts;
    private static readonly Dictionary<string, UIFont> mFonts = new Dictionary<string, UIFont>();

    /// <summary>The languages of the table, in its column order (the header row after KEY).</summary>
    public static string[] knownLanguages
    {
        get
        {
            Load();
            return mLanguages;
        }
    }

    /// <summary>The chosen language (PlayerPrefs "Language"); the first one until a known language is chosen.</summary>
    public static string language
    {
        get
        {
            string[] langs = knownLanguages;
            string saved = PlayerPrefs.GetString("Language", "");
            if (Array.IndexOf(langs, saved) >= 0) return saved;
            return langs.Length > 0 ? langs[0] : "";
        }
        set
        {
            if (Array.IndexOf(knownLanguages, value) < 0)
            {
                Debug.LogWarning("Localization: unknown language " + value);
                return;
            }
            if (value == language) return;
            PlayerPrefs.SetString("Language", value);
            EngineLoop.BroadcastAll("OnLocalize", null);
        }
    }

    /// <summary>The key's text in the chosen language; a missing key is returned as it is.</summary>
    public static string Get(string key)
    {
        return Get(key, Array.IndexOf(knownLanguages, language));
    }

    /// <summary>The key's text in the language of that column (0 = the first language).</summary>
    public static string Get(string key, int languageIndex)
    {
        Load();
        string[] texts;
        if (key == null || !mTexts.TryGetValue(key, out texts)) return key;
        if (languageIndex < 0 || languageIndex >= texts.Length || texts[languageIndex].Length == 0) return key;
        return texts[languageIndex];
    }

    /// <summary>The chosen language's bitmap font: a placeholder named after the language.</summary>
    public static UIFont GetFont()
    {
        string lang = language;
        UIFont font;
        if (!mFonts.TryGetValue(lang, out font))
        {
            font = new UIFont();
            font.name = "Font_" + lang;
            mFonts[lang] = font;
        }
        return font;
    }

    private static void Load()
    {
        if (mTexts != null) return;
        mTexts = new Dictionary<string, string[]>();
        mLanguages = new string[0];
        TextAsset asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
        if (asset == null)
        {
            Debug.LogError("Localization: no TextAsset Localization");
            return;
        }
        List<List<string>> rows = ReadCsv(asset.text);
        if (rows.Count == 0) return;
        mLanguages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
        for (int r = 1; r < rows.Count; r++)
        {
            List<string> row = rows[r];
            if (row.Count == 0 || row[0].Length == 0) continue;
            string[] texts = new string[mLanguages.Length];
            for (int i = 0; i < texts.Length; i++) texts[i] = i + 1 < row.Count ? row[i + 1].Replace("\\n", "\n") : "";
            mTexts[row[0]] = texts;
        }
    }

    /// <summary>Rows of cells: commas split cells; a quoted cell may hold commas, line breaks and "" for a quote.</summary>
    private static List<List<string>> ReadCsv(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c != '"') cell.Append(c);
                else if (i + 1 < text.Length && text[i + 1] == '"') cell.Append(text[++i]);
                else quoted = false;
            }
            else if (c == '"') quoted = true;
            else if (c == ',')
            {
                row.Add(cell.ToString());
                cell.Clear();
            }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                row.Add(cell.ToString());
                cell.Clear();
                if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
                row = new List<string>();
            }
            else cell.Append(c);
        }
        row.Add(cell.ToString());
        if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
        return rows;
    }
}
