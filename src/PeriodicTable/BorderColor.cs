using UnityEngine;

namespace PeriodicTable {
	public class BorderColor : MonoBehaviour {

		//Update is called once per frame
		void Update () {
			// Searches the scene every frame. If none is found, the sprite keeps its color.
			BackgroundColor c = FindObjectOfType<BackgroundColor>();
			if (c) {
				GetComponent<UISprite>().color = c.widgetColor;
			}
		}
	}
}
