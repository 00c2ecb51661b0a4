/*
 * Drives the top-down manual camera. Enabling it resets it to height 150 and orthographic size 75,
 * subscribes to FingerGestures events and shows the overlay; disabling it removes the
 * subscriptions and ends any drag. Dragging on the collider named "BGImage" pans the camera, and
 * pinching zooms.
 */
using UnityEngine;

namespace PeriodicTable
{
	public class ManualCamera : MonoBehaviour {

		public GameObject overlay;
		private static ManualCamera i;

		void Awake() {
			i = this;
		}

		public static void ResetCamera() {
			if (i != null) {
				i.iResetCamera();
			}
		}

		private void iResetCamera() {
			transform.position = Vector3.up * 150;
			GetComponent<Camera>().orthographicSize = 75;
		}

		void OnEnable() {
			transform.position = Vector3.up * 150;
			GetComponent<Camera>().orthographicSize = 75;

			FingerGestures.OnFingerUp += HandleFingerGesturesOnFingerUp;
			FingerGestures.OnDragBegin += HandleFingerGesturesOnDragBegin;
			FingerGestures.OnPinchMove += HandleFingerGesturesOnPinchMove;
			overlay.SetActive(true);
		}

		void OnDisable() {
			FingerGestures.OnFingerUp -= HandleFingerGesturesOnFingerUp;
			FingerGestures.OnDragBegin -= HandleFingerGesturesOnDragBegin;
			FingerGestures.OnPinchMove -= HandleFingerGesturesOnPinchMove;
			isDragging = false;
			overlay.SetActive(false);
		}

		private void HandleFingerGesturesOnFingerUp(int _fingerIndex, Vector2 _startPos, float _elapsedTime) {
			isDragging = false;
		}

		private Vector3 lastPoint;
		private bool isDragging;
		private void HandleFingerGesturesOnDragBegin(Vector2 _startPos, Vector2 _delta) {
			// A touch whose ray from the UI camera hits any collider is left to the UI and starts
			// no drag.
			if (Physics.Raycast(UICamera.mainCamera.ScreenPointToRay(Input.mousePosition))) {
				return;
			}
			isDragging = true;
			RaycastHit[] hits = Physics.RaycastAll(GetComponent<Camera>().ScreenPointToRay(Input.mousePosition));
			foreach (RaycastHit rh in hits)
			{
				if (rh.collider.name == "BGImage")
				{
					lastPoint = rh.point;
				}
			}
		}

		void Update() {
			if (isDragging) {
				
				RaycastHit[] hits = Physics.RaycastAll(GetComponent<Camera>().ScreenPointToRay(Input.mousePosition));
				Vector3 newPoint = lastPoint;
				foreach (RaycastHit rh in hits)
				{
					if (rh.collider.name == "BGImage")
					{
						newPoint = rh.point;
					}
				}

				// Moving the camera by lastPoint − newPoint puts the grabbed point back under the
				// finger, so lastPoint stays the anchor. When BGImage is not hit, the move is
				// zero.
				Vector3 translate = lastPoint - newPoint;

				transform.position += translate;
			}
		}

		void HandleFingerGesturesOnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
		{
			// The pinch delta shrinks the size by a tenth, clamped to 10..100: size 75 with delta
			// 50 becomes 70.
			GetComponent<Camera>().orthographicSize = Mathf.Clamp(GetComponent<Camera>().orthographicSize - delta * 0.1f, 10, 100);
		}
	}
}
