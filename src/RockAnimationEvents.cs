/*
 * On enable it can show one random entry of randomObjects and hide the rest. Land acts only while
 * tracking: it spawns a copy of particleEffect at its position, destroys it after 5 seconds and
 * plays sound at a random volume and pitch from 0.9 to 1.1.
 */
using UnityEngine;

public class RockAnimationEvents : MonoBehaviour {
    public GameObject particleEffect;
    public AudioClip sound;
    public bool randomizeObject;
    public GameObject[] randomObjects;

    void OnEnable() {
        if (randomizeObject)
        {
            // The integer overload excludes the upper bound, so the index runs from 0 to Length −
            // 1.
            int randomIndex = Random.Range(0, randomObjects.Length);

            for (int i = 0; i < randomObjects.Length; i++)
            {
                randomObjects[i].SetActive(i == randomIndex);
            }
        }
    }

	public void Land() {
        if (PuzzleTrackingController.isTracking)
        {
            GameObject clone = Instantiate(particleEffect);
            // The clone is activated explicitly, since the particleEffect template may be
            // inactive.
            clone.SetActive(true);
            clone.transform.position = particleEffect.transform.position;
            Destroy(clone, 5f);
            NGUITools.PlaySound(sound, UnityEngine.Random.Range(0.9f,1.1f), UnityEngine.Random.Range(0.9f, 1.1f));
        }
    }
}
