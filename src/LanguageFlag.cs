/*
 * Shows the flag texture from Resources/flags named after the current language, and checks each
 * frame for a language change.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class LanguageFlag : MonoBehaviour {

    UITexture mTexture;
    string lastLanguage = string.Empty;

    void Awake()
    {
        mTexture = GetComponent<UITexture>();
    }

    void OnEnable()
    {
        UpdateFlag();
    }

    void UpdateFlag()
    {
        mTexture.mainTexture = Resources.Load<Texture2D>("flags/" + LanguageAssets.currentLanguage);
        // Pixel-perfect sizing takes on the new image's proportions, then the old height is
        // restored with the aspect ratio tied to height, so only the width changes.
        int height = mTexture.height;
        mTexture.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        mTexture.MakePixelPerfect();
        mTexture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        mTexture.height = height;
        lastLanguage = LanguageAssets.currentLanguage;
        
    }

    void Update()
    {
        if (LanguageAssets.currentLanguage != lastLanguage)
        {
            UpdateFlag();
        }
    }
}
