/*
 * Reports this target to Insects_MainController as added when tracking is found and removed when
 * it is lost. Inspector flags can force either state for one frame.
 */
using UnityEngine;
using Vuforia;

public class Insects_GameTrackableHandler : MonoBehaviour, ITrackableEventHandler {	
	
	TrackableBehaviour mTrackableBehaviour;
	
	public bool forceOn, forceOff;
	// Use this for initialization
	
	void Start ()
	{
		mTrackableBehaviour = GetComponent<TrackableBehaviour>();
		if (mTrackableBehaviour)
		{
			mTrackableBehaviour.RegisterTrackableEventHandler(this);
		}
		
		// The target starts out removed, so it counts only after a real detection.
		OnTrackingLost();
	}
	
	public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
	{
		// Any other status, including extended tracking, counts as lost.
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
	
	void Update ()
	{
		if (forceOn)
		{
			OnTrackingFound();
			forceOn = false;
		}
		if (forceOff)
		{
			OnTrackingLost();
			forceOff = false;
		}
	}
	
	void OnTrackingFound()
	{
		Insects_MainController.instance.AddTracker(gameObject);
	}
	
	void OnTrackingLost()
	{
		Insects_MainController.instance.RemoveTracker(gameObject);
	}
}
