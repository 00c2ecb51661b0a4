/*
 * Activates every object in targetsToEnable when this object becomes active; if
 * alsoDisableTargetOnDisable is set, deactivates them all when this object is deactivated.
 */
using UnityEngine;

public class EnableOtherObjectsOnEnable : MonoBehaviour {

	public GameObject [] targetsToEnable;
	public bool alsoDisableTargetOnDisable = true;

    void OnEnable()
    {
        foreach (GameObject target in targetsToEnable)
        {
            target.SetActive(true);
        }
    }
    
    void OnDisable()
    {
        if (alsoDisableTargetOnDisable)
        {
            foreach (GameObject target in targetsToEnable)
            {
                target.SetActive(false);
            }
        }
    }
}
