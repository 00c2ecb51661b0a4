/*
 * Runs the app's top level. It initializes Elements and Molecules, switches between the AR and
 * manual cameras, and moves the table to follow detected image trackers. It also hands control to
 * the compound, element or graph controller, hiding the main menus until that controller is
 * disabled. Trackers report themselves through the static FoundTracker and LostTracker. LateUpdate
 * then places the table from their TrackerHandler offsets, or back at its local origin when none
 * is seen. Escape key presses are forwarded to the static OnEscape event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using Prime31;

namespace PeriodicTable
{
	public class MainController : MonoBehaviour {

		public static MainController i;
		public List<Molecule> allM;
		public Element[] allE; 
		public GameObject ARCamera;
		public GameObject ManualCamera;
		public GameObject table;
		public GameObject elementChart;
		public GameObject overrideTracker;
        public GameObject mainMenus;

        private CompoundController compoundController;
        private ElementController elementController;
		private GraphController graphController;

		public static event Escaped OnEscape;

		public static List<GameObject> knownTrackers = new List<GameObject>();
		private static float lastKnownTrackerTime = -1f;

		public static CameraMode cameraMode;
		public GameObject loadingButton;

		public enum CameraMode {
			ARCamera,
			ManualCamera
		}

		/// <summary>
		/// Reads the static mode and the instance set in Awake, so Awake must have run first.
		/// </summary>
		public static Camera mainCamera {
			get {
				return (cameraMode == CameraMode.ARCamera)? i.ARCamera.GetComponent<Camera>() : i.ManualCamera.GetComponent<Camera>();
			}
		}

		public void SetCameraMode(CameraMode camMode) {
			StartCoroutine(CoSetCameraMode(camMode));
		}

		IEnumerator CoSetCameraMode(CameraMode camMode) {
			loadingButton.SetActive(true);
			// Two frames pass with the loading button shown before the camera swap.
			yield return null;
			yield return null;

			cameraMode = camMode;

			if (camMode == CameraMode.ARCamera)
			{
                ARCamera.SetActive(true);
				ManualCamera.SetActive(false);

                if (LaserPointer.wasLaserPointerUsed) {
                    LaserPointer.i.enabled = true;
                }
			}
			else {
				ARCamera.SetActive(false);
				ManualCamera.SetActive(true);

                // The laser pointer state is remembered and turned off for the manual camera;
                // returning to AR re-enables the pointer if it was on.
                LaserPointer.wasLaserPointerUsed = LaserPointer.isLaser;
                LaserPointer.isLaser = false;
			}

			// Toggling an active controller off and on reruns its OnDisable and OnEnable under the
			// new camera mode.
			if (compoundController.enabled) {
                compoundController.enabled = false;
                compoundController.enabled = true;
			}

			if (elementController.enabled) {
				elementController.enabled = false;
				elementController.enabled = true;
			}

			yield return null;

			if (ARCamera.activeSelf)
			{
				StartCoroutine(SetFocusMode());
			}

			loadingButton.SetActive(false);
		}

		/// <summary>
		/// Tries continuous autofocus first. If the device refuses it, the loop triggers a normal
		/// focus and waits up to three real seconds, less if the screen is tapped or a tracker is
		/// found. It then holds while any tracker is seen and repeats until the AR camera is
		/// switched off.
		/// </summary>
		IEnumerator SetFocusMode() {
			if (Vuforia.CameraDevice.Instance.SetFocusMode(Vuforia.CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO)) {
				yield break;
			}

			while (ARCamera.activeSelf) {

				Debug.Log("focus normal: " + Vuforia.CameraDevice.Instance.SetFocusMode(Vuforia.CameraDevice.FocusMode.FOCUS_MODE_NORMAL));

				float startTime = Time.realtimeSinceStartup;
				float elapseTime = 3f;

				while (Time.realtimeSinceStartup - startTime < elapseTime) {
					if (Input.GetMouseButtonDown(0)) {
						break;
					}
					if (knownTrackers.Count != 0) {
						break;
					}

					yield return null;
				}

				while (knownTrackers.Count != 0) {
					yield return null;
				}

				yield return null;
			}
		}

		void Awake() {
			i = this;
			Elements.init();
			Molecules.init();

            compoundController = GetComponent<CompoundController>();
            elementController = GetComponent<ElementController>();
			graphController = GetComponent<GraphController>();
		}

		void Update() {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				if (OnEscape != null) {
					OnEscape.Invoke();
				}
			}
		}

		public void ExitElements()
        {
            ElementController.i.enabled = false;
		}

		public void ExitCompounds()
        {
            CompoundController.i.enabled = false;
		}

		void LateUpdate() {
			if (knownTrackers.Count > 0) {
                SyncTrackers();
			}
			else {
				table.transform.localPosition = Vector3.zero;
				table.transform.localRotation = Quaternion.identity;
			}
		}

		void OnDisable() {
			Debug.Log("disabled");
		}

		/// <summary>
		/// The intro animations replay only when the first tracker appears after none, and at least
		/// 5 seconds after the last replay. For example, found at 10 s, then lost and found at 13
		/// s, gives no replay; found again at 16 s replays. The time is stored only when a replay
		/// happens.
		/// </summary>
		public static void FoundTracker(GameObject go) {
			if (knownTrackers.Count == 0) {
				if (lastKnownTrackerTime == -1 || (Time.realtimeSinceStartup - lastKnownTrackerTime) > 5f) {

					lastKnownTrackerTime = Time.realtimeSinceStartup;

					ElementIntroduction[] elIntros = FindObjectsOfType<ElementIntroduction>();
					foreach (ElementIntroduction elem in elIntros) elem.AnimateObjects();
				}
			}

			if (!knownTrackers.Contains(go)) {
				knownTrackers.Add(go);
			}
		}
		public static void LostTracker(GameObject go) {
			knownTrackers.Remove(go);
		}

		private void SyncTrackers() {

			// A visible override tracker wins, and its offsets are applied directly, without
			// smoothing.
			if (knownTrackers.Contains(overrideTracker)) {
				TrackerHandler th = overrideTracker.GetComponent<TrackerHandler>();
				table.transform.localRotation = th.diffRotation;
				table.transform.localPosition = th.diffPosition;
			}
			else
			{
				TrackerHandler th = knownTrackers [0].GetComponent<TrackerHandler> ();

				Quaternion diffRotation = th.diffRotation;
				Vector3 diffPosition = th.diffPosition;

				Vector3 avgCenter = th.transform.position;

				List<TrackerHandler> trackers = new List<TrackerHandler>();
				foreach (GameObject go in knownTrackers) {
                    avgCenter = Vector3.Lerp(avgCenter, go.transform.position, 0.5f);

                    TrackerHandler tracker = go.GetComponent<TrackerHandler>();

					Renderer[] rends = go.GetComponentsInChildren<Renderer>();
					foreach (Renderer r in rends) r.material.color = Color.white;
					trackers.Add(tracker);
				}

				// Keeps the ten trackers whose up axis is closest to the table's, then of those
				// the five with the smallest position offset.
				trackers.Sort(delegate(TrackerHandler x, TrackerHandler y) {
					return Vector3.Angle(table.transform.up, x.transform.up).CompareTo(Vector3.Angle(table.transform.up, y.transform.up));
				});

				foreach (TrackerHandler tracker in trackers) {
					Renderer[] rends = tracker.GetComponentsInChildren<Renderer>();
					foreach (Renderer r in rends) r.material.color = Color.green;
				}

				while (trackers.Count > 10) {
					trackers.Remove(trackers[trackers.Count-1]);
				}

				trackers.Sort(delegate(TrackerHandler x, TrackerHandler y) {
					return x.diffPosition.sqrMagnitude.CompareTo(y.diffPosition.sqrMagnitude);
				});

				while (trackers.Count > 5) {
					trackers.Remove(trackers[trackers.Count-1]);
				}

				diffPosition = trackers[0].diffPosition;
				diffRotation = trackers[0].diffRotation;

				// Blending starts from the first tracker and moves halfway toward each in turn, so
				// later ones weigh more: for offsets A, B, C the result is A/4 + B/4 + C/2.
				foreach (TrackerHandler tracker in trackers) {
					Renderer[] rends = tracker.GetComponentsInChildren<Renderer>();
					foreach (Renderer r in rends) r.material.color = Color.yellow;

					diffPosition = Vector3.Lerp(diffPosition, tracker.diffPosition, 0.5f);
					diffRotation = Quaternion.Slerp(diffRotation, tracker.diffRotation, 0.5f);
				}

				table.transform.localPosition = diffPosition;
				// Position jumps to the blend, but rotation eases toward it by 5 × deltaTime per
				// frame, about 8% of the gap at 60 fps.
				table.transform.localRotation = Quaternion.Slerp (table.transform.localRotation, diffRotation, 5 * Time.deltaTime);
            }
		}

        #region Compound
        //Go into a compound center mode
        public void SetModeCompounds() {
            TutorialMenus.i.ShowTutorials();
            compoundController.enabled = true;
            mainMenus.SetActive(false);
            StartCoroutine(WaitForModeEnd(compoundController));
        }
        #endregion

        #region Element
        //Go into an element center mode
        public void SetModeElements()
        {
            TutorialMenus.i.ShowTutorials();
            elementController.enabled = true;
            mainMenus.SetActive(false);
            StartCoroutine(WaitForModeEnd(elementController));
        }
		#endregion

		#region Graphs
		//Go into a graph mode
		public void SetModeGraph() {
			graphController.enabled = true;
            mainMenus.SetActive(false);
            StartCoroutine(WaitForModeEnd(graphController));
        }
		#endregion

		/// <summary>
		/// Polls each frame; ExitElements, ExitCompounds or anything else that disables the
		/// controller brings the menus back.
		/// </summary>
		private IEnumerator WaitForModeEnd(MonoBehaviour controller) {
			while (controller.enabled) {
				yield return null;
			}
			mainMenus.SetActive(true);
		}

		public delegate void Escaped();
	}
}
