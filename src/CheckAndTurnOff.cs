using UnityEngine;

public class CheckAndTurnOff : MonoBehaviour {

	public GameObject ifThisIsActive;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnEnable()
	{
		// Checked on every enable, so this object stays off whenever ifThisIsActive is active.
		if (ifThisIsActive.active == true)
		{
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
