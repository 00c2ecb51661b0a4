/*
 * Switches between the AR/VR choice screen and the AR and VR tutorial panels, and sets the camera
 * mode to match the choice. The static i is set in Awake for other scripts to use. SelectAR and
 * SelectDigital remember the opened panel in lastTutorial so that ShowLastTutorial can reopen it
 * later.
 */
using UnityEngine;




namespace PeriodicTable
{
public class TutorialMenus : MonoBehaviour

{

	public GameObject ARVRSelect;
	public GameObject ARTutorial, VRTutorial;
	public GameObject VRUnlockPopup;
	public GameObject VRLock, VRUnlock;
    public GameObject arBackButton, vrBackButton;



	/// <summary>
	/// Stays null until SelectAR or SelectDigital runs, so ShowLastTutorial before either call
	/// throws.
	/// </summary>
	private GameObject lastTutorial;



	public static TutorialMenus i;

    void Awake()
    {
		i = this;
    }

	public void CloseTutorials()
	{
		ARVRSelect.SetActive(false);
		ARTutorial.SetActive(false);
		VRTutorial.SetActive(false);
		VRUnlockPopup.SetActive(false);
    }



	public void ShowLastTutorial()
	{
		ARVRSelect.SetActive(false);
        lastTutorial.SetActive(true);
	}

    /// <summary>
    /// Unlike CloseTutorials, this leaves VRUnlockPopup as it is and turns on both back buttons.
    /// </summary>
    public void ShowTutorials()
    {
        ARVRSelect.SetActive(true);
        ARTutorial.SetActive(false);
        VRTutorial.SetActive(false);
        arBackButton.SetActive(true);
        vrBackButton.SetActive(true);
    }



    void SelectAR()
    {
        ARVRSelect.SetActive(false);
        ARTutorial.SetActive(true);
        VRTutorial.SetActive(false);
        // AR selection switches to the AR camera and records the AR panel for ShowLastTutorial.
        MainController.i.SetCameraMode(MainController.CameraMode.ARCamera);
		lastTutorial = ARTutorial;
    }

	void DigitalUnlock_Buy()
    {
    }



    void CancelTheseShenanigansIHateBuyingThings()
    {
        // Only hides the unlock popup; the lock state is unchanged.
        VRUnlockPopup.SetActive(false);
    }



    void DigitalUnlock_Restore()
    {
    }

    

    public void SelectDigital()
	{
		ARVRSelect.SetActive(false);
		ARTutorial.SetActive(false);
		VRTutorial.SetActive(true);
		// The digital choice uses the manual camera and records the VR panel as the last tutorial.
		MainController.i.SetCameraMode(MainController.CameraMode.ManualCamera);
		lastTutorial = VRTutorial;
	}



	/// <summary>
	/// Swaps the lock graphic for the unlock graphic; neither argument is read.
	/// </summary>
	void HandleIAPHandlerOnPurchaseFinished(bool wasSuccessful, string productID)
	{

		VRLock.SetActive(false);

		VRUnlock.SetActive(true);

	}



	void RevertMainMenu()
	{

        // Both controllers are switched off before the tutorial panels are closed.
        CompoundController.i.enabled = false;
        ElementController.i.enabled = false;
        CloseTutorials();

	}

}

}
