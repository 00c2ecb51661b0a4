using UnityEngine;

namespace PeriodicTable {
	public class FillAnimationAssistant : MonoBehaviour {

		private UISprite mySlider;
		public float newVal;
		// Use this for initialization
		void Start () {
			mySlider = GetComponent<UISprite>();
		}
		
		// Update is called once per frame
		void Update () {
			// Mirrors newVal into the sprite each frame and writes only on change, so other code
			// animates by setting newVal.
			if (mySlider.fillAmount != newVal)
				mySlider.fillAmount = newVal;
		}
	}
}
