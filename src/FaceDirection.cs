using UnityEngine;

public class FaceDirection : MonoBehaviour {
    public Vector3 direction;

	// Update is called once per frame
	void Update () {
        // Euler angles in degrees, applied every frame, so any other rotation set on this object
        // is overwritten.
        transform.rotation = Quaternion.Euler(direction);
	}
}
