/*
 * Asks in an Android yes/no alert with localized texts whether to email support. On yes it opens a
 * mailto link whose body starts with blank lines for the user's text, followed by device and
 * graphics details from SystemInfo.
 */
using UnityEngine;
using Prime31;

namespace PeriodicTable
{
	public class EmailOnClick : MonoBehaviour {
		void OnClick() {
			Debug.Log("email prompt...");
			string message = LanguageAssets.GetText("purchase_email");
			string title = LanguageAssets.GetText("options_email");
			string[] choices = new string[2];
			choices[0] = LanguageAssets.GetText("btn_yes");
			choices[1] = LanguageAssets.GetText("btn_no");

			EtceteraAndroidManager.alertButtonClickedEvent += HandleAlert;
			EtceteraAndroid.showAlert(title, message, choices[0], choices[1]);
		}
		void OpenEmail() {
			string body = string.Empty;
			body += "\n\n\n\n\n";
			body += SystemInfo.deviceName + "\nType: " + SystemInfo.deviceType + "\nModel: " + SystemInfo.deviceModel + "\nUDID: " + SystemInfo.deviceUniqueIdentifier;
			body += "\ngName: " + SystemInfo.graphicsDeviceName + "\ngVendor: " + SystemInfo.graphicsDeviceVendor + "\ngVID: " + SystemInfo.graphicsDeviceVendorID + "\nGraphics Memory: " + SystemInfo.graphicsMemorySize;
			body += "\nSystem Memory: " + SystemInfo.systemMemorySize;
			body += "\nMaximum Texture: " + SystemInfo.maxTextureSize;
			body += "\nSupports Gyroscope: " + SystemInfo.supportsGyroscope;
			body += "\n\n----------------";

			// EscapeURL encodes spaces as '+', which mail clients keep literally, so they are
			// turned into %20.
			Application.OpenURL("mailto:support@appmaker.example?subject=[Support]%20Periodic%20Chart&body=" + WWW.EscapeURL(body).Replace("+","%20"));
		}
		void HandleAlert(string response) {

			// Unsubscribes first so one alert answer is handled once; the reply is matched against
			// the localized yes label.
			EtceteraAndroidManager.alertButtonClickedEvent -= HandleAlert;
			
			if (response == LanguageAssets.GetText("btn_yes")) {
				OpenEmail();
			}
		}
	}
}
