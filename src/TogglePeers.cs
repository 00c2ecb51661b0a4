/*
 * On an NGUI click, activates objectToToggle and deactivates every other child of its parent;
 * nothing happens when objectToToggle is unset.
 */
using UnityEngine;

public class TogglePeers : MonoBehaviour
{
    public GameObject objectToToggle;

    void OnClick()
    {
        if (objectToToggle)
        {
            foreach (Transform child in objectToToggle.transform.parent)
            {
                child.gameObject.SetActive(child.gameObject == objectToToggle);
            }
        }
    }
}
