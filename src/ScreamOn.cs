/*
 * Logs this object's name whenever it is enabled or disabled.
 */
using UnityEngine;

public class ScreamOn : MonoBehaviour {

    void OnEnable()
    {
        Debug.Log(this.name + " : enabled");
    }

    void OnDisable()
    {
        Debug.Log(this.name + " : disabled");
    }
}
