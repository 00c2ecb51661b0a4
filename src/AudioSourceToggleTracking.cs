/*
 * Mutes the attached audio source unless PuzzleTrackingController reports tracking, then plays at
 * fullVolume.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudiosourceToggleTracking : MonoBehaviour
{
	public float fullVolume = 0.5f;

	void Update () {
        GetComponent<AudioSource>().volume = PuzzleTrackingController.isTracking ? fullVolume : 0;
    }
}
