/*
 * Returns translated text for string keys in the device language: Russian when the system language
 * is Russian, English otherwise. The phrases come from the "languages" text resource, which
 * CSVParser turns into one table per language name. Only the current language's table is kept in a
 * static dictionary shared by every caller. Get and Keys load it lazily when it is empty, and an
 * unknown key is returned unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public class Localizator : Singleton<Localizator>
{
    static Dictionary<string, string> phrases = new Dictionary<string, string>();
    static SystemLanguage currentLanguage;

    public static string[] Keys
    {
        get
        {
            CheckDictionary();
            return phrases.Keys.ToArray();
        }
    }

    void Awake()
    {
        InitDictionary();
    }

    private static void CheckDictionary()
    {
        // An empty dictionary counts as not loaded, so a language table with no entries would be
        // loaded again on every lookup.
        if (phrases.Count == 0)
        {
            InitDictionary();
        }
    }

    private static void InitDictionary()
    {
        phrases.Clear();

        switch (Application.systemLanguage)
        {
            case SystemLanguage.Russian:
                currentLanguage = SystemLanguage.Russian;
                break;
            default:
                currentLanguage = SystemLanguage.English;
                break;
        }

        Dictionary<string, Dictionary<string, string>> allPhrases = LoadDictionary();
        
        // The outer key is the enum's name, for example "English" or "Russian", so the file's
        // language columns must use those exact names.
        phrases = allPhrases[currentLanguage.ToString()];

    }

    private static Dictionary<string, Dictionary<string, string>> LoadDictionary()
    {
        TextAsset languagesFile =  Resources.Load<TextAsset>("languages");

        if (languagesFile == null || string.IsNullOrEmpty(languagesFile.text))
        {
            Debug.LogError("LOCALIZATION: File not found! ");
            return null;
        }

        //process languages
        Dictionary<string, Dictionary<string, string>> result = null;

        var csvParser = new CSVParser();
        // result is only set inside the callback; if Parse has not called it by the time it
        // returns, null is returned.
        csvParser.Parse(languagesFile.text, (dict) =>
        {
            result = dict;
        });

        return result;
    }

    public static string Get(string key)
    {
        CheckDictionary();
        if (!phrases.ContainsKey(key))
        {
            // A missing key comes back as itself, for example Get("play") returns "play" when it
            // has no translation.
            return key;
        }
        return phrases[key];
    }

    public static void Refresh()
    {
        InitDictionary();
    }
}
