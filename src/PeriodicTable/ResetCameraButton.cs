/*
 * Button that is shown and clickable only in ManualCamera mode and resets the manual camera when
 * clicked. Update shows or hides its first child each frame and enables the collider to match.
 */
using UnityEngine;




namespace PeriodicTable
{
public class ResetCameraButton : MonoBehaviour
{
	Transform child;

	void Awake()
	{
		// Needs at least one child; GetChild(0) throws otherwise.
		child = transform.GetChild(0);
	}

	void OnEnable()
	{

	}

	void Update()
	{
        child.gameObject.SetActive(MainController.cameraMode == MainController.CameraMode.ManualCamera);
        GetComponent<Collider>().enabled = child.gameObject.activeSelf;
    }

	void OnClick()
	{
		// Checks the mode again, so a click outside ManualCamera mode does nothing.
		if (MainController.cameraMode == MainController.CameraMode.ManualCamera)
		{
			ManualCamera.ResetCamera();
		}
	}
}

}
