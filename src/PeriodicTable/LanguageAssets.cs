/*
 * Serves localized strings by key from pipe-delimited TextAssets in Resources/texts. The main
 * dictionary is loaded on first SetLanguage or GetText and also supplies the language list from
 * its header row. A sub dictionary chosen by SetSubDictionary is searched first, and all this
 * state is static and shared.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PeriodicTable {
	public class LanguageAssets : MonoBehaviour {
		
		public const string defaultLangauge = "English";
		/// <summary>
		/// The getter always returns the default; the setter discards its value and logs a warning.
		/// </summary>
		public static string currentLanguage{
			get{
				return defaultLangauge;
			}
			set{
				Debug.LogWarning("Language change disabled for Puzzles, setting to English");
			}
		}
		
		static List<string> supportedLanguages;

		static string currentSubDictionary = string.Empty;
		public string subDictionaryKey = string.Empty;
		static string mainDictionaryName = "periodicMain";
		public static string currentSubProject
		{
			get{
				if (currentSubDictionary == string.Empty)
				{
					return mainDictionaryName;
				}
				else
				{
					return currentSubDictionary;
				}
			}
		}
		

		void Awake () {

			SetLanguage(currentLanguage);

			SetSubDictionary(subDictionaryKey);
		}

		public static string downloadedTextFilePath
		{
			get{
				return Application.persistentDataPath + "/periodic_texts.csv";
			}
		}
		public static string remoteTextFilePath = "https://translations.example/periodicchart/periodic_texts.csv";
		
		/// <summary>
		/// Splitting from the first pipe keeps an empty ss[0], which matches the empty first entry
		/// of the header split, so column j lines up with supportedLanguages[j]. For example,
		/// header "KEY|English|German" gives ["", "English", "German"], and "title|Table|Tabelle"
		/// gives key "TITLE" with English at index 1. Sub dictionary files reuse these indexes.
		/// </summary>
		static void LoadDictionary(ref Dictionary<string, string[]> dict, string dictName)
		{
			string[] text;
			TextAsset file = (TextAsset)Resources.Load("texts/" + dictName);
			text = file.text.Split('\n');

			if (dictName == mainDictionaryName)
			{
				string[] langs = text[0].Substring(text[0].IndexOf('|')).Split('|');
				supportedLanguages = new List<string>();
				foreach (string s in langs)
				{
					supportedLanguages.Add(s);
				}
			}
			dict.Clear();
			foreach (string line in text)
			{
				int i = line.IndexOf('|');
				if (i == -1) {continue;}
				string key = line.Substring(0, i).ToUpper();
				
				string[] ss = line.Substring(i).Split('|');
				
				// One-character keys are skipped. A repeated key keeps its first values and warns
				// for each column that differs.
				if (key.Length > 1)
				{
					if (dict.ContainsKey(key))
					{
						for (int j  = 0; j < ss.Length; j++)
						{
							if (dict[key][j] != ss[j])
							{
								Debug.LogWarning("Different values exist for key: '" + key + "' in " + supportedLanguages[j]);
							}
						}
					}
					else
					{
						dict.Add(key, ss);	
					}
				}
			}
		}

		/// <summary>
		/// The first call loads the main dictionary. A listed language refreshes every active
		/// LanguageLabel, while an unlisted one only logs a warning.
		/// </summary>
		public static void SetLanguage(string newLanguage)
		{
			if (supportedLanguages == null) //load dictionary for the first time
			{
				mainDictionary = new Dictionary<string, string[]>();
				LoadDictionary(ref mainDictionary, mainDictionaryName);
			}

			if (supportedLanguages.Contains(newLanguage))
			{
				currentLanguage = newLanguage;

				if (LanguageLabel.activeLabels != null)
				{
					foreach (LanguageLabel label in LanguageLabel.activeLabels)
					{
						label.UpdateLabel();
					}
				}
			}
			else
				Debug.LogWarning("Language does not exist");
		}

		public static void SetSubDictionary(string dictName)
		{
			if (dictName == currentSubDictionary) {
				return;}
			currentSubDictionary = dictName;

			if (subDictionary == null)
			{
				subDictionary = new Dictionary<string, string[]>();
			}
			// An empty name removes the sub dictionary; otherwise the existing one is cleared and
			// refilled.
			if (dictName == string.Empty)
			{
				subDictionary = null;
				return;
			}
			LoadDictionary(ref subDictionary, dictName);



		}

		static Dictionary<string, string[]> mainDictionary;
		static Dictionary<string, string[]> subDictionary;



		/// <summary>
		/// Lookups ignore case because keys are uppercased both on load and here. Sub dictionary
		/// entries win with no fallback. Main entries with an empty current column fall back to the
		/// default language, and unknown keys return an empty string.
		/// </summary>
		public static string GetText(string key)
		{
			key = key.ToUpper();
			if (mainDictionary == null)
			{
				SetLanguage(currentLanguage);
			}
			int index = supportedLanguages.IndexOf(currentLanguage);

			if (subDictionary != null && subDictionary.ContainsKey(key))
			{
				return subDictionary[key][index];
			}
			else 
			{
				if (mainDictionary.ContainsKey(key))
				{
					if (mainDictionary[key][index] == string.Empty)
					{
						return mainDictionary[key][supportedLanguages.IndexOf(defaultLangauge)];
					}
					return mainDictionary[key][index];
				}
			}
			return string.Empty;
		}
	}
}
