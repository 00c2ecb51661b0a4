/*
 * Keeps a static flag that says whether the Vuforia trackable on this object is currently detected
 * or tracked. Start registers the component for state callbacks and clears the flag, and each
 * callback then overwrites it. Because the flag is static, every instance writes the same value,
 * so the latest callback from any instance decides it.
 */
using UnityEngine;
using Vuforia;

public class PuzzleTrackingController : MonoBehaviour, ITrackableEventHandler
{
    public static bool isTracking;

    private TrackableBehaviour mTrackableBehaviour;

    void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
            mTrackableBehaviour.RegisterTrackableEventHandler(this);

        isTracking = false;
    }

    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        // Any other status, lost or not found among them, sets the flag false.
        isTracking = newStatus == TrackableBehaviour.Status.DETECTED ||
                     newStatus == TrackableBehaviour.Status.TRACKED;
    }
}
