/*
 * Recolours every Renderer under this object, its own included, on a repeating timer. Each
 * renderer independently gets one of six fixed colours.
 */
using System;
using UnityEngine;

public class ChangeDiscoFloorColors : MonoBehaviour 
{
    Renderer[] floorPanes;
    public float colorChangeRate;
	// Use this for initialization
	void Start () 
    {
        floorPanes = gameObject.GetComponentsInChildren<Renderer>();
        // The first call happens immediately, and colorChangeRate is the repeat interval in
        // seconds.
        InvokeRepeating("ChangeColors", 0, colorChangeRate);
	}
	
	void ChangeColors()
    {
        // Reading rend.material gives each renderer its own material instance, so panes that share
        // a material still get separate colours.
        foreach (Renderer rend in floorPanes)
        {
            // Integer Range(0, 6) yields 0 to 5, so each of the six cases is equally likely and
            // every roll matches a case.
            switch (UnityEngine.Random.Range(0, 6))
            {
                case 0:
                    rend.material.color = new Color32(82, 13, 13, 255);
                    break;
                case 1:
                    rend.material.color = new Color32(13, 82, 73, 255);
                    break;
                case 2:
                    rend.material.color = new Color32(34, 82, 13, 255);
                    break;
                case 3:
                    rend.material.color = new Color32(82, 67, 13, 255);
                    break;
                case 4:
                    rend.material.color = new Color32(57, 13, 82, 255);
                    break;
                case 5:
                    rend.material.color = new Color32(13, 24, 82, 255);
                    break;
            }
        }
    }
}
