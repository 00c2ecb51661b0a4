/*
 * Serves translated strings from pipe-separated tables in Resources/texts, with one row per key
 * and one column per language. The main table, whose first line names the languages, is loaded
 * lazily by SetLanguage. A sub-table chosen by SetSubDictionary fills in keys that the main table
 * lacks or leaves blank. The chosen language is kept in PlayerPrefs, and changing it refreshes
 * each enabled LanguageLabel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LanguageAssets : MonoBehaviour {

    public const string defaultLangauge = "English";
    private static List<string> supportedLanguages;
    static string currentSubDictionary = string.Empty;
    public static string currentSubProject {
        get
        {
            if (currentSubDictionary == string.Empty)
                return "main";
            return currentSubDictionary;
        }
    }

    static string mainDictionaryName = "main";

    static Dictionary<string, string[]> mainDictionary; //<key, <language, string> >
    static Dictionary<string, string[]> subDictionary; //<key, <language, string> >
    /// <summary>
    /// Set only during GetText's single retry, so that the recursive call reads the English column;
    /// every return clears it again.
    /// </summary>
    static bool attemptEnglish;
    public string subDictionaryKey = string.Empty;

    /// <summary>
    /// Read from PlayerPrefs on every access with English as the default, so the choice persists
    /// between sessions.
    /// </summary>
    public static string currentLanguage {
        get
        {
            return PlayerPrefs.GetString("currentLanguage", defaultLangauge);
        }
        set
        {
            PlayerPrefs.SetString("currentLanguage", value);
            PlayerPrefs.Save(); //Save the PlayerPreferences to make sure this is the most recent settings we are using.
        }
    }

    private void Awake()
    {
        // GetInt returns 0 when the key is unset, so any device where it was never set to 1 takes
        // this path.
        if (PlayerPrefs.GetInt("isAuthorizedDevice") != 1) //if this isn't an authorized device AND the current language isn't English nor Spanish, set the currentLangauge to English.
        {
            if (currentLanguage != defaultLangauge && currentLanguage != "Spanish")
            {
                currentLanguage = defaultLangauge;
            }
        }
        // The main table must load before the sub-table, because a duplicate-key warning in
        // LoadDictionary indexes supportedLanguages.
        SetLanguage(currentLanguage);
        SetSubDictionary(subDictionaryKey);
    }

    static void LoadDictionary(ref Dictionary<string, string[]> dict, string dictName)
    {
        TextAsset file = Resources.Load<TextAsset>("texts/" + dictName);
        string[] lines = file.text.Split('\n');
        if (dictName == mainDictionaryName) //if this is the main dictionary, load the supported languages
        {
            // IndexOf keeps the leading '|', so the first entry of the split is empty and language
            // columns start at index 1: "key|English|Spanish" gives ["", "English", "Spanish"].
            // Rows are split the same way, so their indices line up.
            string[] lang = lines[0].Substring(lines[0].IndexOf('|')).Split('|');    //cut off the leading "key", then split into languages
            supportedLanguages = new List<string>();
            supportedLanguages.AddRange(lang);
        }

        dict.Clear();
        foreach (string line in lines)
        {
            int i = line.IndexOf('|');
            if (i == -1)
                continue;
            string key = line.Substring(0, i);
            string[] translation = line.Substring(i).Split('|'); //cut off the key, then split
            // Keys of zero or one character are skipped. The header row is stored as an ordinary
            // entry when its first cell is longer than that.
            if (key.Length > 1)
            {
                // A repeated key keeps its first row; any column that differs is only logged.
                if(dict.ContainsKey(key))
                {
                    for (int j = 0; j < translation.Length; j++)
                    {
                        if (dict[key][j] != translation[j])
                            Debug.LogWarning("Different values exist for key: '"+key + "' in " + supportedLanguages[j] + "\n" + dict[key][j] + " =\\= " + translation[j]);
                    }
                }
                else
                    dict.Add(key, translation);
            }
        }
    }

    public static void SetLanguage(string newLanguage)
    {
        if (supportedLanguages == null)
        {
            mainDictionary = new Dictionary<string, string[]>();
            LoadDictionary(ref mainDictionary, mainDictionaryName);
        }

        if(!supportedLanguages.Contains(newLanguage))
        {
            Debug.LogWarning("Language does not exist");
            return;
        }
        currentLanguage = newLanguage;
        // Labels get new text pushed to them here, while flags, textures and toggles notice the
        // change by polling currentLanguage.
        if (LanguageLabel.activeLabels != null)
        {
            foreach (LanguageLabel label in LanguageLabel.activeLabels)
            {
                label.UpdateLabel();
            }
        }
    }

    public static void SetSubDictionary(string dictName)
    {
        if (dictName == currentSubDictionary)
            return;
        
        currentSubDictionary = dictName;

        if (subDictionary == null)
            subDictionary = new Dictionary<string, string[]>();
        
        // An empty name drops the sub-table entirely, so GetText then consults only the main
        // table.
        if (dictName == string.Empty)
        {
            subDictionary = null;
            return;
        }

        LoadDictionary(ref subDictionary, dictName);
    }
    
    public static string GetText(string key)
    {
        key = key.Trim();
        
        if(mainDictionary == null)
            SetLanguage(currentLanguage);

        int i = supportedLanguages.IndexOf(currentLanguage);
        if (attemptEnglish || i == -1) //a stored language the text file lacks reads as English
            i = supportedLanguages.IndexOf(defaultLangauge);

        // The main table takes precedence over the sub-table, and an empty cell counts as missing
        // so the search falls through.
        if (mainDictionary.ContainsKey(key) && mainDictionary[key][i] != string.Empty)
        {
            if (subDictionary != null && subDictionary.ContainsKey(key))
                Debug.Log("Ignoring key in subdictionary: " + key);
            attemptEnglish = false;
            return mainDictionary[key][i];
        }
        if (subDictionary != null && subDictionary.ContainsKey(key) && subDictionary[key][i] != string.Empty)
        {
            attemptEnglish = false;
            return subDictionary[key][i];
        }
        // Retries once in English: if a key's Spanish cell is blank, the call recurses with
        // attemptEnglish set and returns the English text. If that cell is blank too, the second
        // pass returns an empty string below.
        if (!attemptEnglish)
        {
            attemptEnglish = true;
            Debug.Log("Couldn't find text for : " + key + " , " + supportedLanguages[i]);
            return GetText(key);
        }
        Debug.Log("Couldn't find key for : " + key);
        attemptEnglish = false;
        return string.Empty;
    }
	
}
