/*
 * Activates targetToEnable along with this object and, when alsoDisableTargetOnDisable is set,
 * deactivates it along with this object; an unassigned target is skipped.
 */
using UnityEngine;

public class EnableOtherOnEnable : MonoBehaviour {

	public GameObject targetToEnable;
	public bool alsoDisableTargetOnDisable = true;

    void OnEnable()
    {
        if(targetToEnable != null)
            targetToEnable.SetActive(true);
    }
    
    void OnDisable()
    {
        if (alsoDisableTargetOnDisable && targetToEnable != null)
        {
             targetToEnable.SetActive(false);
        }
    }
}
