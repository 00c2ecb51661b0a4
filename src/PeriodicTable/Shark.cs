/*
 * Easter-egg object: enabling it shows a "LASER SHARK" popup, hides the pointer object and clears
 * its particles; it deactivates itself once its animation stops, and disabling it shows the
 * pointer again.
 */
using UnityEngine;



namespace PeriodicTable
{

public class Shark : MonoBehaviour

{
	public GameObject pointer;

	void OnEnable()
	{
		EasterEggPopup.ShowPopup("LASER SHARK");
		pointer.SetActive(false);


		// Removes particles left over from an earlier showing so each run starts empty.
		foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
		{
			p.Clear();
		}
	}

	void OnDisable()
	{
		pointer.SetActive(true);
	}

	void Update()
	{
		// Requires an Animation component; when it is not playing, the object switches itself off.
		if (!GetComponent<Animation>().isPlaying)
		{
			gameObject.SetActive(false);
		}
	}
}

}
