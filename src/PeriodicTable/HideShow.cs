/*
 * Toggles groups of objects: a trigger deactivates every non-null entry of hide and activates
 * every non-null entry of show. Triggers come from a finger-down ray at the pointer, a
 * two-finger-tap ray from the screen centre, or an OnClick message when UImode is set;
 * limitToARMODE restricts all of them to the AR camera. The gesture handlers are static and
 * subscribed once for all instances, and they act on whatever HideShow the scene ray hits.
 */
using UnityEngine;

namespace PeriodicTable
{
	public class HideShow : MonoBehaviour
	{
		public GameObject[] hide;
		public GameObject[] show;
		
		public float actTime;
		
		public bool UImode;
		public bool limitToARMODE;
		
		/// <summary>
		/// Shared by all instances, so the first instance to start adds the static handlers to the
		/// FingerGestures events and later ones add none.
		/// </summary>
		static bool listenInit = false;
		
		void Start()
		{
			if(!listenInit) {
				listenInit = true;
				FingerGestures.OnFingerDown += CheckPositionManual;
				FingerGestures.OnTwoFingerTap += CheckPositionLaser;
			}
		}
		
		void OnEnable()
		{
			BoxCollider box = GetComponent<BoxCollider>();
			if(box) {
				Vector3 s = box.size;
				// Any zero dimension of the box collider is set to 1, so the collider has volume
				// on every axis for the raycasts to hit.
				if(s.x == 0) {
					s.x = 1.0f;
				}
				
				if(s.y == 0) {
					s.y = 1.0f;
				}
				
				if(s.z == 0) {
					s.z = 1.0f;
				}
				box.size = s;
			}
			// HideShowThis ignores triggers within 0.15 s of this time: enabled at 10.0 s, a
			// toggle at 10.1 s is dropped and one at 10.2 s goes through.
			actTime = Time.timeSinceLevelLoad;
		}
		
		static FingerGestures.FingerDownEventHandler fw;
		static void CheckPositionManual(int finger, Vector2 fingerPos)
		{
			if(Physics.Raycast(UICamera.mainCamera.ScreenPointToRay(Input.mousePosition))) {
				return;
			}
			
			RaycastHit rInfo = new RaycastHit();
			Ray ray = MainController.mainCamera.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast( ray, out rInfo)) {
				CheckCast(rInfo);
			}
		}
		
		static FingerGestures.TapEventHandler fx;
		static void CheckPositionLaser(Vector2 fingerPos)
		{
			// The laser variant aims both rays at the screen centre instead of the pointer.
			if(Physics.Raycast(UICamera.mainCamera.ScreenPointToRay(new Vector3(Screen.width/2, Screen.height/2)))) {
				return;
			}
			
			RaycastHit rInfo = new RaycastHit();
			Ray ray = MainController.mainCamera.ScreenPointToRay(new Vector3(Screen.width/2, Screen.height/2));
			if (Physics.Raycast( ray, out rInfo)) {
				CheckCast(rInfo);
			}
		}
		
		static void CheckCast(RaycastHit rInfo)
		{
			GameObject go = rInfo.collider.gameObject;
			HideShow hs = go.GetComponent<HideShow>();
			if(hs == null) {
				return;
			}
			
			if(hs.limitToARMODE) {
				if(MainController.cameraMode != MainController.CameraMode.ARCamera) {
					return;
				}
			}
			
			// No toggle happens while an AlignAssistant's code prompt is active.
			AlignAssistant assist = FindObjectOfType<AlignAssistant>();
			if(assist != null) {
				if(assist.codePrompt != null) {
					if(assist.codePrompt.activeSelf) {
						return;
					}
				}
			}
			
			hs.HideShowThis();
		}
		
		void OnClick()
		{
			if(limitToARMODE) {
				if(MainController.cameraMode != MainController.CameraMode.ARCamera) {
					return;
				}
			}
			
			if(UImode) {
				HideShowThis();
			}
		}
		
		void HideShowThis()
		{
			Debug.Log("toggling " + name);
			if(Time.timeSinceLevelLoad - actTime < 0.15f) {
				Debug.Log(Time.timeSinceLevelLoad - actTime);
				return;
			}
			
			foreach(GameObject g in hide) {
				if(g!=null) {
					g.SetActive(false);
				}
			}
			
			foreach(GameObject g in show) {
				if(g!=null) {
					g.SetActive(true);
				}
			}
		}
	}
}
