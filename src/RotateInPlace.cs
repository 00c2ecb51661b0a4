/*
 * While the insects game's lazy Susan is active, spins this object about its local up axis each
 * frame. It turns 0.5 degrees per frame on Easy and 0.15 on Normal, and does not turn on other
 * difficulties.
 */
using UnityEngine;

public class RotateInPlace : MonoBehaviour 
{
	
	// Update is called once per frame
	void Update () 
    {
        if (Insects_MainController.instance.lazySusanActive)
        {
	        if(Insects_MainController.instance.currentDifficulty == Insects_MainController.Difficulty.Easy)
            {
                gameObject.transform.Rotate(Vector3.up * -0.5f);
            }
            if (Insects_MainController.instance.currentDifficulty == Insects_MainController.Difficulty.Normal)
            {
                gameObject.transform.Rotate(Vector3.up * -0.15f);
            }
        }
	}
}
