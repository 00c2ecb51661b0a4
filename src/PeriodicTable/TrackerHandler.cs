/*
 * Reacts to image-target tracking. On detection it marks the target as tracked, tells
 * MainController, records that a scan happened and toggles the configured objects. On loss it
 * tells MainController and snaps the transform back to its starting local pose. Each frame it
 * exposes the current pose's offset from that start. While the target is tracked on an
 * unauthorized device, it shows the authCheck object.
 */
using UnityEngine;
using Vuforia;
namespace PeriodicTable
{
	public class TrackerHandler : MonoBehaviour, ITrackableEventHandler {	
		
		TrackableBehaviour mTrackableBehaviour;
		
		Vector3 startPosition;
		Quaternion startRotation;
		[HideInInspector]
		public Vector3 diffPosition;
		[HideInInspector]
		public Quaternion diffRotation;
		
		public bool forceOn = false;
		public bool forceOff = false;
		
		public bool isTracking = false;
		
		public GameObject[] enableOnTrack;
		
		public GameObject[] disableOnTrack;
		
		public bool isPlacemat;
		
		public static bool hasScannedOnce {
			get 
			{ 
				// Stored in PlayerPrefs so it persists across sessions; a missing key reads as 0,
				// meaning false.
				return PlayerPrefs.GetInt("hasScannedOnce", 0) == 1; // Default value 0 => false
			}
			set 
			{ 
				PlayerPrefs.SetInt("hasScannedOnce", 1); PlayerPrefs.Save();  
			}
		}
		
		public GameObject authCheck;
		
		void Awake()
		{
			// Captured in Awake, before any tracking moves the transform.
			startPosition = transform.localPosition;
			startRotation = transform.localRotation;
		}
		
		void Start()
		{
			mTrackableBehaviour = GetComponent<TrackableBehaviour>();
			if (mTrackableBehaviour)
			{
				mTrackableBehaviour.RegisterTrackableEventHandler(this);
			}
		}		
		
		void Update()
		{
			if (forceOn)
			{
				forceOn = false;
				OnTrackingFound();
			}
			if (forceOff)
			{
				forceOff = false;
				OnTrackingLost();
			}
			
			// These values map the start pose onto the current one, so diffRotation *
			// startPosition + diffPosition equals localPosition. At the start pose they are the
			// identity rotation and zero.
			diffRotation = transform.localRotation *  Quaternion.Inverse(startRotation);
			diffPosition = transform.localPosition + diffRotation * -startPosition;
		}
		
		void LateUpdate()
		{
			// A missing key reads as 0, so a device never marked as authorized counts as
			// unauthorized.
			int isAuthDevice = PlayerPrefs.GetInt("isAuthorizedDevice");
			bool isAuthorized = (isAuthDevice == 0) ? false : true;
			
			if (isTracking && !isAuthorized)
			{
				// This check runs every frame, so authCheck is switched back on for as long as
				// these conditions hold.
				if (isPlacemat || !DorviviaAppServices.IsExempt)
				{
					//even if it's placemat for the exception, we need to turn it on.
					if (authCheck)
						authCheck.SetActive(true);
				}
			}
		}
		
		public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
		{
			if (newStatus == TrackableBehaviour.Status.DETECTED ||
			    newStatus == TrackableBehaviour.Status.TRACKED)
			{
				OnTrackingFound();
			}
			else
			{
				OnTrackingLost();
			}
		}
		
		public void ToggleTrackObjects()
		{
			foreach (GameObject g in enableOnTrack)
			{
				g.SetActive(true);
			}
			foreach (GameObject g in disableOnTrack)
			{
				g.SetActive(false);
			}
		}
		
		void OnTrackingFound()
		{
			isTracking = true;
			
			MainController.FoundTracker(gameObject);
			
			hasScannedOnce = true;
			
			// Tracking loss does not undo this toggle here.
			ToggleTrackObjects();
		}
		
		void OnTrackingLost()
		{
			isTracking = false;
			
			MainController.LostTracker(gameObject);
			
			// Resetting the pose makes the next Update's offsets the identity rotation and zero.
			transform.localPosition = startPosition;
			transform.localRotation = startRotation;
		}
		
	}
}
