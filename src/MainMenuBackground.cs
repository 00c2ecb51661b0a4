/*
 * Each frame, keeps toggler active while any listed object is active. If none are and the target
 * object is also inactive, it activates the emergency menu and keeps toggler on.
 */
using UnityEngine;

public class MainMenuBackground : MonoBehaviour
{
	public GameObject toggler;

	public GameObject[] activeObjects;
	public GameObject targetActiveObject;

	public GameObject emergencyMenuObject;
	
	void Update ()
	{
		bool shouldBeActive = false;

		foreach (GameObject obj in activeObjects)
		{
			if (obj.activeSelf)
			{
				shouldBeActive = true;
				break;
			}
		}

		if (!shouldBeActive && !targetActiveObject.activeSelf)
		{
			shouldBeActive = true;
			emergencyMenuObject.SetActive(true);
		}

		if (toggler.activeSelf != shouldBeActive)
		{
			toggler.SetActive(shouldBeActive);
		}
	}
}
