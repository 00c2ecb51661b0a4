/*
 * Shrinks a shared parent so that neither label exceeds 350 units. A 700-wide label gives a scale
 * of 0.5. Narrower labels keep scale 1.
 */
using UnityEngine;

namespace PeriodicTable {
	public class FormulaBackground : MonoBehaviour {

		public Transform labelScale;
		public UILabel labelMain;
		public UILabel labelSub;

		// Update is called once per frame
		void LateUpdate () {
			float maxSize = 1;
			maxSize = Mathf.Min(maxSize, (350f/labelMain.width));
			maxSize = Mathf.Min(maxSize, (350f/labelSub.width));
			
			labelScale.transform.localScale = Vector3.one*maxSize;
		}
	}
}
