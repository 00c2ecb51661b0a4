/*
 * UI toggle that turns the laser pointer on and off, visible and clickable only in AR camera mode.
 * Each frame it enables its child widgets and collider only in ARCamera mode and syncs the toggle
 * to LaserPointer.isLaser.
 */
using UnityEngine;




namespace PeriodicTable
{
public class LaserPointerToggleButton : MonoBehaviour

{



	private UIToggle mToggle;



    public GameObject LaserTutorial;


	void Awake()

	{

		mToggle = GetComponentInParent<UIToggle>();

	}

	void OnEnable()
	{
		mToggle.value = LaserPointer.isLaser;
	}

	void Update()
	{
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
        {
			w.enabled = MainController.cameraMode == MainController.CameraMode.ARCamera;
        }
		mToggle.value = LaserPointer.isLaser;
		GetComponent<Collider>().enabled = MainController.CameraMode.ARCamera == MainController.cameraMode;
    }

	void OnClick()
	{
        // mToggle.value was last synced to isLaser, so its negation flips the pointer; the result
        // is also stored as wasLaserPointerUsed, and turning the pointer on shows the tutorial.
        LaserPointer.i.enabled = LaserPointer.wasLaserPointerUsed = !mToggle.value;
        if (LaserPointer.i.enabled)
        {
            LaserTutorial.SetActive(true);
        }
	}


}

}
