/*
 * Hides targetToDisable while this object is active; when alsoEnableTargetOnDisable is set, shows
 * it again once this object is deactivated.
 */
using UnityEngine;

public class DisableOtherOnEnable : MonoBehaviour {

	public GameObject targetToDisable;
	public bool alsoEnableTargetOnDisable = true;

    void OnEnable()
    {
        targetToDisable.SetActive(false);
    }
    
    void OnDisable()
    {
        if (alsoEnableTargetOnDisable)
        {
            targetToDisable.SetActive(true);
        }
    }
}
