// Stand-in for the Language localizer: reads the game's sheets from Languages/<code>/<sheet>.txt, falling back to English.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public enum LanguageCode { EN, RU, DE, ZH, TH, UK, ES, IT, NL, PT, JA }

public static class Language
{
    const string Key = "Language";
    static readonly Dictionary<string, Dictionary<string, string>> sheets = new Dictionary<string, Dictionary<string, string>>();
    static LanguageCode? current;

    static Dictionary<string, string> Sheet(string code, string sheet)
    {
        string id = code + "/" + sheet;
        if (sheets.TryGetValue(id, out Dictionary<string, string> found)) return found;
        found = new Dictionary<string, string>();
        string path = Path.Combine(AppContext.BaseDirectory, "Languages", code, sheet + ".txt");
        if (File.Exists(path))
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) found[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
        sheets[id] = found;
        return found;
    }

    public static LanguageCode CurrentLanguage()
    {
        if (current == null) current = Enum.TryParse(PlayerPrefs.GetString(Key, "EN"), out LanguageCode c) ? c : LanguageCode.EN;
        return current.Value;
    }

    public static void SwitchLanguage(string code)
    {
        if (!Enum.TryParse(code, out LanguageCode c)) return;
        current = c;
        PlayerPrefs.SetString(Key, code);
    }

    public static string Get(string key) { return Get(key, "Default"); }

    public static string Get(string key, string sheet)
    {
        if (Sheet(CurrentLanguage().ToString(), sheet).TryGetValue(key, out string text)) return text;
        return Sheet("EN", sheet).TryGetValue(key, out text) ? text : key;
    }
}
