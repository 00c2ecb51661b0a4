/*
 * Shows the targets only while the stored language is English, and re-applies this after any
 * language change.
 */
using UnityEngine;

public class EnglishToggle : MonoBehaviour {

    public GameObject[] targets;
    /// <summary>
    /// Starts null, so the first LateUpdate always applies the state.
    /// </summary>
    string lastLanguage;

    private void LateUpdate()
    {
        if(lastLanguage != LanguageAssets.currentLanguage)
        {
            lastLanguage = LanguageAssets.currentLanguage;
            foreach (GameObject go in targets)
            {
                go.SetActive(LanguageAssets.currentLanguage == "English");
            }
        }
    }

}
