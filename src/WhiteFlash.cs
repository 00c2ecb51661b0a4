using UnityEngine;

public class WhiteFlash : MonoBehaviour 
{	
	public float duration = 0.25f;
	float durationRemain;
	
	public UIWidget flash;
	
	void OnEnable ()
	{
		// Resetting on each enable replays the flash every time the object is activated.
		durationRemain = duration;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Alpha falls linearly from 1 to 0. With 0.25 seconds, alpha is 0.5 after 0.125 seconds.
		flash.alpha = durationRemain / duration;  // alpha is basically tranparency, 1 is opaque, 0 is transparent
		
		durationRemain -= Time.deltaTime;
		
		// if the duration has finished, deactivate this
		if ( durationRemain < 0 ) {
			gameObject.SetActive(false);
		}
	}
}
