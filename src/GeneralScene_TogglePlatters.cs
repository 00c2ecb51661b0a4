/*
 * Keeps plattersObject active exactly while PuzzleTrackingController.isTracking is true, and
 * writes only when the two differ.
 */
using UnityEngine;

public class GeneralScene_TogglePlatters : MonoBehaviour
{
    public GameObject plattersObject;

	void Update()
    {

        if (plattersObject.activeSelf != PuzzleTrackingController.isTracking)
        {
            plattersObject.SetActive(PuzzleTrackingController.isTracking);
        }
     }
}
