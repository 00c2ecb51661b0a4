using UnityEngine;

//Used on each page of the main UI to show only their page
public class DisableOthersOnEnable : MonoBehaviour
{
    public GameObject[] hideThese;

    void OnEnable()
    {
        // Every entry must be assigned; a null slot throws here.
        foreach (GameObject currentHideObject in hideThese)
        {
            currentHideObject.SetActive(false);
        }
    }
}
