/*
 * Keeps this label's text equal to targetLabel's text, in edit mode as well as play mode.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
[ExecuteInEditMode]
public class MatchLabelValue : MonoBehaviour {

	public UILabel targetLabel;
	private UILabel myLabel;

	void Awake () {
		myLabel = GetComponent<UILabel>();
	}
	
	void Update () {
		if(myLabel == null)
		{
			// With no UILabel on this object, it falls back to the parent's UILabel; with neither,
			// it does nothing this frame.
			if(transform.parent.GetComponent<UILabel>())
			{
				myLabel = transform.parent.GetComponent<UILabel>();	
			}	
			else
			{
				return;
			}						
		}

		// Text is assigned only when it differs, so unchanged text is not rewritten every frame.
		if(myLabel && myLabel.text != targetLabel.text)
		{
			myLabel.text = targetLabel.text;
		}
	}
}
