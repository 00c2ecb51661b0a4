using UnityEngine;

/// <summary>
/// Copies the source label's text every frame. With no source set, this label keeps its own text.
/// </summary>
public class CopyLabelValue : MonoBehaviour {

	private UILabel myLabel;
	public UILabel labelToCopyTextFrom;

	// Use this for initialization
	void Awake () {
		myLabel = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
	    if(labelToCopyTextFrom != null)
        {
            myLabel.text = labelToCopyTextFrom.text;
        }
	}
}
