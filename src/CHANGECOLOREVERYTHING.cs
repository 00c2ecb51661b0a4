using UnityEngine;

[ExecuteInEditMode()]
public class CHANGECOLOREVERYTHING : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		// Recolours every loaded UILabel once, also in the editor, then removes this component.
		UILabel[] allLabels = FindObjectsOfType(typeof(UILabel)) as UILabel[];
		
		foreach (UILabel ul in allLabels)
			ul.color = new Color(41F/255, 122F/255, 200F/255, 1);
		
		DestroyImmediate(this);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
