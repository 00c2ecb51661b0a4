/*
 * Opens the help for the chart. A left click that hits no collider through the UI camera but hits
 * this object's collider, or an OnTap message handled in the next Update, hides both back buttons.
 * It then activates only the tutorial for the current camera mode and the help menu for whichever
 * controller is enabled.
 */
using UnityEngine;

namespace PeriodicTable
{
	public class ChartHelpButton : MonoBehaviour
	{
		public GameObject ARTutorial, DigitalTutorial;
		public GameObject CompoundHelpMenu, ElementHelpMenu;
		public GameObject arBackButton, vrBackButton;
		
		bool doMagic;
		
		void Update() {
			if(Input.GetMouseButtonDown(0)) {
				CheckCamera();
			}
			
			if(doMagic) {
				doMagic = false;
				DoMagic();
			}
		}
		
		void CheckCamera()
		{
			// Any hit through the UI camera means the click landed on UI, so the scene ray is
			// skipped.
			if(Physics.Raycast(UICamera.mainCamera.ScreenPointToRay(Input.mousePosition))) {
				return;
			}
			
			RaycastHit rInfo = new RaycastHit();
			Ray ray = MainController.mainCamera.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast( ray, out rInfo)) {
				if(rInfo.collider == GetComponent<Collider>()) {
					DoMagic();
				}
			}
		}
		
		void OnTap()
		{
			doMagic = true;
		}
		
		void DoMagic()
		{
			arBackButton.SetActive(false);
			vrBackButton.SetActive(false);
			
			ARTutorial.SetActive(MainController.cameraMode == MainController.CameraMode.ARCamera);
			DigitalTutorial.SetActive(MainController.cameraMode == MainController.CameraMode.ManualCamera);
			CompoundHelpMenu.SetActive(CompoundController.i.enabled);
			ElementHelpMenu.SetActive(ElementController.i.enabled);
		}
	}
}
