using UnityEngine;

namespace PeriodicTable {
	[ExecuteInEditMode]
	[RequireComponent(typeof(UILabel))]
	public class CloneLabel : MonoBehaviour {

		public UILabel targetLabel;
		UILabel mLabel;
		// Use this for initialization
		void Awake () {
			mLabel = GetComponent<UILabel>();
		}

		//  LateUpdate is called once per frame
		void LateUpdate () {
			// Copies in LateUpdate, after text set during Update, and only on change so the label
			// is not rebuilt every frame. This also runs in the editor.
			if (targetLabel && targetLabel.text != mLabel.text) { 
				mLabel.text = targetLabel.text;
			}
		}
	}

}
