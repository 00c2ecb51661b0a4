/*
 * A mode-selection button. IsUnlocked returns true, so the lock symbol stays hidden and each click
 * opens the media window through the tutorial's digital path. Each click also resets the manual
 * camera.
 */
using UnityEngine;

namespace PeriodicTable {
	public class DigitalButton : MonoBehaviour {

		public GameObject modeWindow;
		public GameObject mediaWindow;
		public TutorialMenus tutorial;
		public GameObject codePrompt;
		public GameObject lockSymbol;

		bool IsUnlocked() {
			return true;
		}

		void Update() {
			lockSymbol.SetActive(!IsUnlocked());
		}

		void OnClick() {
			if (IsUnlocked() || codePrompt == null) {
				tutorial.SelectDigital();
				modeWindow.SetActive(false);
				mediaWindow.SetActive(true);
			}
			else {
				codePrompt.SetActive(true);
			}
			ManualCamera.ResetCamera();
		}
	}
}
