/*
 * Shows the texture Resources/flags/<current language> on the UITexture. It reloads on enable and
 * in any frame where the language differs from the one last shown.
 */
using UnityEngine;

namespace PeriodicTable {
	[RequireComponent(typeof(UITexture))]
	public class LanguageFlag : MonoBehaviour {
		
		UITexture mTexture;
		string lastLanguage = string.Empty;
		void Awake () {
			mTexture = GetComponent<UITexture>();
		}
		
		void OnEnable()
		{
			UpdateFlag();
		}
		void UpdateFlag()
		{
			mTexture.mainTexture = (Texture2D)Resources.Load("flags/" + LanguageAssets.currentLanguage);
			// Snaps to the new texture's native size, then restores the old height with
			// height-based aspect, so only the width follows the flag's proportions.
			int h = mTexture.height;
			mTexture.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			mTexture.MakePixelPerfect();
			mTexture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			mTexture.height = h;
			lastLanguage = LanguageAssets.currentLanguage;
		}
	
		void Update () {
			if (LanguageAssets.currentLanguage != lastLanguage)
			{
				UpdateFlag();
			}
		}
	}
}
