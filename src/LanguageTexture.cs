/*
 * Overwrites each listed texture in place with the image for the current language, and checks
 * every frame for a change.
 */
using UnityEngine;

public class LanguageTexture : MonoBehaviour {

    public Texture2D[] textures;
    string lastLanguage = string.Empty;

    void Start()
    {
        UpdateTextures();
    }

    void Update()
    {
        if (LanguageAssets.currentLanguage != lastLanguage)
        {
            UpdateTextures();
        }
    }

    public void UpdateTextures()
    {
        foreach (Texture2D texture in textures)
        {
            Texture2D newTexture = Resources.Load<Texture2D>(LanguageAssets.currentLanguage + "/" + texture.name);
            // A missing per-language image falls back to the English folder; if neither exists,
            // the texture keeps its current pixels.
            if (newTexture == null)
                newTexture = Resources.Load<Texture2D>("English/" + texture.name);
            if (newTexture == null)
                continue;
            texture.LoadImage(newTexture.EncodeToPNG());
            lastLanguage = LanguageAssets.currentLanguage;
        }
    }
}
