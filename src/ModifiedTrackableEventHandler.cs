/*
 * Reports the Vuforia tracking state of this object's target to CameraController. The object is
 * added as a tracker when the target is detected or tracked, and removed for any other status.
 * Start registers the handler and immediately treats the target as lost. forceON and forceOFF
 * trigger found or lost from the Inspector for a single frame.
 */
using UnityEngine;
using Vuforia;

public class ModifiedTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
    {
        private TrackableBehaviour mTrackableBehaviour;

        public bool forceON=false, forceOFF=false;

        void Start()
        {
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour) {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }

            // Starting in the lost state keeps the object out of CameraController until Vuforia
            // reports the target.
            OnTrackingLost();
        }
	
	void Update(){
		if(forceON){OnTrackingFound();}
		if(forceOFF){OnTrackingLost();}
		// Both flags are cleared after one Update. If both were set, found runs before lost, so
		// the object ends up removed.
		forceON=forceOFF=false;
	}
 
        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
            // Every status other than DETECTED or TRACKED counts as lost.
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
        private void OnTrackingFound()
        {
            CameraController.AddTracker(gameObject);
        }
 
 
        private void OnTrackingLost()
        {
            CameraController.RemoveTracker(gameObject);
        }
    }
