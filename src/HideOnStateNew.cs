/*
 * Each frame, deactivates its own GameObject when UIController's state equals hideOnState, or
 * differs from it if inverse is set. Nothing here turns the object back on.
 */
using UnityEngine;
using Vuforia;

public class HideOnStateNew : MonoBehaviour
{

    public UIController.GameState hideOnState;
    public bool inverse;

    void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (inverse)
        {
            if (UIController.instance.cState != hideOnState)
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            if (UIController.instance.cState == hideOnState)
            {
                gameObject.SetActive(false);
            }
        }
	}
}
