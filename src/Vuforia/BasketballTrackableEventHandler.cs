/*
 * Sends tracking changes for one Vuforia target to the game controller. DETECTED, TRACKED and
 * EXTENDED_TRACKED count as found and every other status counts as lost. Either way it calls
 * FoundTracker or LostTracker with this GameObject. The public flags trackerOn and trackerOff
 * raise the same events by hand.
 */
using UnityEngine;
namespace Vuforia
{
	public class BasketballTrackableEventHandler : MonoBehaviour,
	ITrackableEventHandler
	{
		#region PRIVATE_MEMBER_VARIABLES
		
		private TrackableBehaviour mTrackableBehaviour;
		public Basketball_MainController basketballController;
		public bool trackerOn, trackerOff, isTracking;
		
		#endregion
		
		#region UNTIY_MONOBEHAVIOUR_METHODS
		
		void Start()
		{
			mTrackableBehaviour = GetComponent<TrackableBehaviour>();
			if (mTrackableBehaviour)
			{
				// Without this registration, OnTrackableStateChanged is never called, and only the
				// manual flags can raise events.
				mTrackableBehaviour.RegisterTrackableEventHandler(this);
			}
		}

		void Update()
		{
			// Each flag is cleared before it is used, so it fires once. isTracking stops a second
			// found or lost event with nothing changed in between.
			if(trackerOn)
			{
				trackerOn = false;

				if (!isTracking)
					OnTrackingFound();
			}
			if(trackerOff)
			{
				trackerOff = false;
				if(isTracking)
					OnTrackingLost();
			}
		}
		#endregion // UNTIY_MONOBEHAVIOUR_METHODS

		#region PUBLIC_METHODS
		
		/// <summary>
		/// Implementation of the ITrackableEventHandler function called when the
		/// tracking state changes.
		/// </summary>
		public void OnTrackableStateChanged(
			TrackableBehaviour.Status previousStatus,
			TrackableBehaviour.Status newStatus)
		{
			if (newStatus == TrackableBehaviour.Status.DETECTED ||
			    newStatus == TrackableBehaviour.Status.TRACKED ||
			    newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
			{
				OnTrackingFound();
			}
			else
			{
				OnTrackingLost();
			}
		}
		#endregion // PUBLIC_METHODS
		
		#region PRIVATE_METHODS
		
		private void OnTrackingFound()
		{
			isTracking = true;
			basketballController.FoundTracker(this.gameObject);
		}
		
		private void OnTrackingLost()
		{
			isTracking = false;
			basketballController.LostTracker(this.gameObject);
		}
		
		#endregion // PRIVATE_METHODS

	}
}
