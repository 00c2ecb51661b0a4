/*
 * Acts as a clickable language choice. A click stores the button's language through LanguageAssets
 * and repaints every enabled button, tinting the one that matches the current language green and
 * the others white.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguageButton : MonoBehaviour {

    /// <summary>
    /// Shared list of enabled buttons, filled in OnEnable and emptied in OnDisable, so that
    /// UpdateButtons reaches only enabled ones.
    /// </summary>
    static List<LanguageButton> buttons;

    public bool changeColor = true;
    public string language;
    UISprite mButton;

    void Awake()
    {
        mButton = GetComponentInChildren<UISprite>();
    }

    void OnEnable()
    {
        if (buttons == null)
            buttons = new List<LanguageButton>();
        buttons.Add(this);
        UpdateButton();
    }

    void OnDisable()
    {
        buttons.Remove(this);
    }

    static void UpdateButtons()
    {
        foreach (LanguageButton button in buttons)
        {
            button.UpdateButton();
        }
    }

    void UpdateButton()
    {
        if (!changeColor)
            return;
        if (!mButton)
            return;

        if (language == LanguageAssets.currentLanguage)
        {
            mButton.color = Color.green;
        } else
        {
            mButton.color = Color.white;
        }
    }

    void OnClick()
    {
        LanguageAssets.SetLanguage(language);
        UpdateButtons();
    }
}
