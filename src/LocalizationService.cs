/*
 * Looks up UI texts by key in a tab-separated table that is parsed from Resources on first use. It
 * reads the column of the current language, which Awake sets to Chinese Simplified on such devices
 * and to English otherwise. An unknown key comes back unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Texts from Resources/Localization.txt: a header "key<TAB>language..." then one line per key.
public class LocalizationService : MonoSingleton<LocalizationService>
{
    // A SystemLanguage name, e.g. "English" or "ChineseSimplified".
    public string Localization;

    string[] languages;
    Dictionary<string, string[]> texts;

    void Awake()
    {
        string system = Application.systemLanguage.ToString();
        Localization = system == "ChineseSimplified" ? system : "English";
    }

    public string GetTextByKey(string key)
    {
        if (texts == null) Load();
        string[] row;
        if (!texts.TryGetValue(key, out row)) return key;
        int column = Array.IndexOf(languages, Localization);
        // Column 0 holds the keys, so a language missing from the header (IndexOf gives -1) falls
        // back to column 1, the first language.
        return row[column > 0 ? column : 1];
    }

    void Load()
    {
        string[] lines = (Resources.Load("Localization") as TextAsset).text.Replace("\r", "").Split('\n');
        languages = lines[0].Split('\t');
        texts = new Dictionary<string, string[]>();
        for (int i = 1; i < lines.Length; i++)
        {
            string[] row = lines[i].Split('\t');
            // A row with a different cell count, such as a trailing empty line, is skipped. A
            // later row with the same key replaces the earlier one.
            if (row.Length == languages.Length) texts[row[0]] = row;
        }
    }
}
