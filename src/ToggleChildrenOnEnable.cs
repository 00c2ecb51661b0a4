/*
 * Each time the object is enabled, activates every entry in showThese and then deactivates every
 * entry in hideThese, so an object in both lists ends up hidden.
 */
using UnityEngine;

public class ToggleChildrenOnEnable : MonoBehaviour {
    public GameObject[]
        showThese,
        hideThese;

	void OnEnable()
	{
        foreach (GameObject go in showThese)
        {
            go.SetActive(true);
        }
        foreach (GameObject go in hideThese)
        {
            go.SetActive(false);
        }
	}
}
