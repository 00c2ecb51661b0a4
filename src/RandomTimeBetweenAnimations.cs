/*
 * Loops the attached Animation forever: it plays the clip, waits for it to end, then pauses a
 * random timeMin–timeMax seconds.
 */
using UnityEngine;
using System.Collections;

public class RandomTimeBetweenAnimations : MonoBehaviour {
    public float timeMin = 3f;
    public float timeMax = 10f;

	void OnEnable () {
        StartCoroutine(PlayAnimations());
	}

    IEnumerator PlayAnimations() {
        while (true) {
            GetComponent<Animation>().Play();
            while (GetComponent<Animation>().isPlaying) { yield return null; }
            yield return new WaitForSeconds(Random.Range(timeMin, timeMax));
        }
    }
}
