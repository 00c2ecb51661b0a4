using UnityEngine;

public class FollowObject : MonoBehaviour {
	public Transform target;
	public bool followRotation = true;
	
	// Update is called once per frame
	void Update () {
		// Snaps to the target's world position every frame; rotation only when followRotation is
		// set.
		transform.position = target.position;
		if(followRotation){
			transform.rotation = target.rotation;
		}
	}
}
