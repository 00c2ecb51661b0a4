/*
 * Each frame, after all Update calls, sets which of the pattern, print and style labels show, and
 * whether the colour selector shows, to match the active button. When the pattern button is
 * active, the isPrint flag on DressupHandler.Instance picks between the colour selector and the
 * pattern label.
 */
using UnityEngine;

public class CheckIfPattern : MonoBehaviour
{
    public GameObject patternButton;
    public GameObject styleButton;
    public GameObject printsButton;
    public GameObject colorSelection;

    public UILabel printText;
    public UILabel patternText;
    public UILabel styleText;

    void LateUpdate()
    {
        patternText.enabled = patternButton.activeSelf;

        // Pattern text hiding
        if (patternButton.activeSelf)
        {
            // Colour picking is offered only when the texture is not a print, while the pattern
            // label shows only for prints.
            colorSelection.SetActive(!DressupHandler.Instance.isPrint);
            patternText.enabled = DressupHandler.Instance.isPrint;
            printText.enabled = false;
            styleText.enabled = false;

        }
        else
        {
            patternText.enabled = false;
            colorSelection.SetActive(false);
            printText.enabled = printsButton.activeSelf;
            styleText.enabled = styleButton.activeSelf;
        }

    }
}
