/*
 * Applies widgetColor to every listed widget whenever the component is enabled, including in the
 * editor.
 */
using UnityEngine;

namespace PeriodicTable {
	[ExecuteInEditMode]
	public class BackgroundColor : MonoBehaviour {

		public UIWidget[] widgets;
		public Color widgetColor = Color.white;
		// Use this for initialization
		void OnEnable () {
			foreach (UIWidget widget in widgets) {
				widget.color = widgetColor;
			}
		}
	}

}
