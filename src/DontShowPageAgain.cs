/*
 * Remembers a "don't show again" checkbox in PlayerPrefs, keyed by the checkbox object's name.
 * Shortly after the page is enabled, a stored 1 swaps this page for showThisInstead. Disabling the
 * page saves the checkbox state.
 */
using UnityEngine;
using System.Collections;

public class DontShowPageAgain : MonoBehaviour
{
    public UICheckbox dontShowCheckbox;
    public GameObject showThisInstead;

    void OnEnable()
    {
        StartCoroutine("EnableCoroutine");
    }

    IEnumerator EnableCoroutine()
    {
        yield return new WaitForSeconds(0.01f);


        // A missing key reads as 0, which means the page is shown.
        bool shouldIShow = PlayerPrefs.GetInt(dontShowCheckbox.name, 0) == 0 ? true : false;
        dontShowCheckbox.isChecked = !shouldIShow;

        if (!shouldIShow)
        {
            showThisInstead.SetActiveRecursively(true);
            gameObject.SetActiveRecursively(false);
        }

        StopCoroutine("EnableCoroutine");
    }

    void OnDisable()
    {
        StopAllCoroutines();
        PlayerPrefs.SetInt(dontShowCheckbox.name, dontShowCheckbox.isChecked ? 1 : 0);
        PlayerPrefs.Save();
    }
}
