/*
 * Every frame, copies another camera's field of view and projection matrix onto this camera so
 * both project the same way.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class MatchCameraDimensions : MonoBehaviour {

    public Camera cameraToMatch;

    // Update is called once per frame
    void Update () {
        GetComponent<Camera>().fieldOfView = cameraToMatch.fieldOfView;
        GetComponent<Camera>().projectionMatrix = cameraToMatch.projectionMatrix;
	}
}
