using UnityEngine;

public class HideIfTargetActive : MonoBehaviour {

	public GameObject target;
	[Tooltip("True defies the target, false matches the target")]
	public bool inverse;
	

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// This only ever hides. Once the target's state equals inverse, this object stays off.
		if (target.activeSelf == inverse)
			gameObject.SetActive(false);
	}
}
