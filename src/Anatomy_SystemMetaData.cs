/*
 * Controls how an anatomy model is shown: whether labels are visible, whether the male or female
 * parts are active, and which body region's pieces are displayed. The label, gender and zoom
 * choices live in static fields, so all instances share them, and OnEnable reapplies the last
 * choices each time an instance is enabled. SetZoom activates only the matching region's object
 * group, then copies the position and scale of that region's pivot onto the positioner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Anatomy_SystemMetaData : MonoBehaviour
{
    public GameObject labelsToggler;
    public Transform positionerObject;
    public GameObject[] maleObjects;
    public GameObject[] femaleObjects;
    public GameObject[] wholeBodyObjects;
    public GameObject[] headObjects;
    public GameObject[] torsoObjects;
    public GameObject[] armObjects;
    public GameObject[] legObjects;
    public Transform[] pivotPositions;
    public RotateOverTime objectRotation; 
    
    public bool hasMaleFemaleParts = true;
    public bool hasPieces = true;
    public static bool labelsToggled = true;
    public static bool maleActive = true;
    static string zoomLevel = "Whole";

    private void OnEnable()
    {
        SetLabels(labelsToggled);
        SetGender(maleActive);
        SetZoom(zoomLevel);
        StartCoroutine("AnimationRotate");
    }

    /// <summary>
    /// Waits one frame, then keeps the rotation component disabled while the Animation on the same
    /// object plays, and turns rotation back on once the animation stops.
    /// </summary>
    IEnumerator AnimationRotate()
    {
        yield return null;

        objectRotation.enabled = false;

        while (objectRotation.GetComponent<Animation>().isPlaying)
        {
            yield return null;
        }

        objectRotation.enabled = true;
    }

    public void SetGender(bool _setMale)
    {
        Debug.Log("Gender Male: " + _setMale);

        // When the model has no gender parts, maleActive is left unchanged, so the stored choice
        // carries over to the next instance.
        if (!hasMaleFemaleParts)
            return;

        maleActive = _setMale;

        foreach (GameObject g in maleObjects)
        {
            g.SetActive(_setMale);
        }

        foreach (GameObject g in femaleObjects)
        {
            g.SetActive(!_setMale);
        }
    }

    public void SetLabels(bool _labels)
    {
        Debug.Log("Labels: " + _labels);
        labelsToggled = _labels;
        labelsToggler.SetActive(_labels);
    }


    public void SetZoomWhole()
    {
        SetZoom("Whole");
    }

    public void SetZoomHead()
    {
        SetZoom("Head");
    }

    public void SetZoomTorso()
    {
        SetZoom("Torso");
    }

    public void SetZoomArm()
    {
        SetZoom("Arm");
    }

    public void SetZoomLeg()
    {
        SetZoom("Leg");
    }

    public void SetZoom(string _type)
    {
        Debug.Log("Zoom: " + _type);

        // Without pieces, the stored level is reset to "Whole", and no groups are toggled and the
        // positioner is not moved.
        if (!hasPieces)
        {
            zoomLevel = "Whole";
            return;
        }
           
        zoomLevel = _type; 

        foreach (GameObject g in wholeBodyObjects)
        {
            g.SetActive(_type == "Whole");
        }

        foreach (GameObject g in headObjects)
        {
            g.SetActive(_type == "Head");
        }

        foreach (GameObject g in torsoObjects)
        {
            g.SetActive(_type == "Torso");
        }

        foreach (GameObject g in armObjects)
        {
            g.SetActive(_type == "Arm");
        }

        foreach (GameObject g in legObjects)
        {
            g.SetActive(_type == "Leg");
        }

        // An unrecognised type such as "Foot" deactivates every region group but leaves camType at
        // 0, so the positioner still moves to the whole-body pivot.
        int camType = 0;

        if (_type == "Whole")
        {
            camType = 0;
        }
        else if (_type == "Head")
        {
            camType = 1;
        }
        else if (_type == "Torso")
        {
            camType = 2;
        }
        else if (_type == "Arm")
        {
            camType = 3;
        }
        else if (_type == "Leg")
        {
            camType = 4;
        }

        // pivotPositions needs at least five entries in the order Whole, Head, Torso, Arm, Leg;
        // for example, "Arm" reads index 3.
        positionerObject.position = pivotPositions[camType].position;
        positionerObject.localScale = pivotPositions[camType].localScale;
    
    }

}
