/*
 * Shows or hides targets when the current language changes: a target is active exactly when
 * enableWhenEnglish equals whether the language is English.
 */
using UnityEngine;

namespace PeriodicTable {
	public class EnglishToggle : MonoBehaviour {

		public bool enableWhenEnglish;
		public GameObject[] targets;

		/// <summary>
		/// Starts null, so the first LateUpdate always applies the state.
		/// </summary>
		string lastLanguage;

		void LateUpdate ()
		{
			if (lastLanguage != LanguageAssets.currentLanguage)
			{
				lastLanguage = LanguageAssets.currentLanguage;

				foreach (GameObject target in targets)
				{
					target.SetActive(enableWhenEnglish == (LanguageAssets.currentLanguage == "English"));
				}
			}
		}
	}
}
