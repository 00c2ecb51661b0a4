/*
 * Logs the object's name each time it is enabled or disabled.
 */
using UnityEngine;

public class ScreamOnOff : MonoBehaviour {

    void OnEnable()
    {
        Debug.Log("On " + name);
    }

    void OnDisable()
    {
        Debug.Log("Off " + name);
    }

}
