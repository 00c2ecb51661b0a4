/*
 * Deactivates this object and its children when the insects game state equals hideOnState. With
 * hideOnNot set, it does so when the state differs instead.
 */
using UnityEngine;

public class Insects_HideOnState : MonoBehaviour 
{
	// Use this for initialization
    public Insects_MainController.GameState hideOnState;
    public bool hideOnNot;

	void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (hideOnNot)
        {
            if (Insects_MainController.instance.cState != hideOnState)
            {
                // Once the object is inactive, its Update stops running, so it stays hidden until
                // other code activates it.
                gameObject.SetActiveRecursively(false);
            }
        }
        else
        {
            if(Insects_MainController.instance.cState == hideOnState)
            {
                gameObject.SetActiveRecursively(false);
            }
        }
	}
}
