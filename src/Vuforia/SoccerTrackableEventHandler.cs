/*
 * Relays Vuforia tracking events for this target to Soccer_MainController, reporting this
 * GameObject as found or lost. The public trackerOn and trackerOff flags act as one-shot triggers
 * that raise the same events from Update.
 */
using UnityEngine;

namespace Vuforia
{
	public class SoccerTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
	{
		private TrackableBehaviour mTrackableBehaviour;

		public Soccer_MainController soccerController;

		public bool trackerOn;

		public bool trackerOff;

		public bool isTracking;

		private void Start()
		{
			this.mTrackableBehaviour = base.GetComponent<TrackableBehaviour>();
			if (this.mTrackableBehaviour)
			{
				this.mTrackableBehaviour.RegisterTrackableEventHandler(this);
			}
		}

		private void Update()
		{
			// Each flag is cleared on the frame it is seen and fires only when it would change
			// isTracking, so setting it repeatedly causes no duplicate events.
			if (this.trackerOn)
			{
				this.trackerOn = false;
				if (!this.isTracking)
				{
					this.OnTrackingFound();
				}
			}
			if (this.trackerOff)
			{
				this.trackerOff = false;
				if (this.isTracking)
				{
					this.OnTrackingLost();
				}
			}
		}

		public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
		{
			// DETECTED, TRACKED and EXTENDED_TRACKED count as found; every other status reports
			// lost, even a repeat, and TrackerLost's Contains check absorbs repeats.
			if (newStatus == TrackableBehaviour.Status.DETECTED || newStatus == TrackableBehaviour.Status.TRACKED || newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
			{
				this.OnTrackingFound();
			}
			else
			{
				this.OnTrackingLost();
			}
		}

		private void OnTrackingFound()
		{
			this.isTracking = true;
			this.soccerController.TrackerFound(base.gameObject);
		}

		private void OnTrackingLost()
		{
			this.isTracking = false;
			this.soccerController.TrackerLost(base.gameObject);
		}
	}
}
