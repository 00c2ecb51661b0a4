/*
 * OnClick deactivates every non-null entry in hideThese and hideSingle and activates those in
 * showThese and showSingle. The arrays run in declared order, so a later array wins for an object
 * listed twice.
 */
using UnityEngine;

public class HideShowOnTap : MonoBehaviour {
    public GameObject[] hideThese;
    public GameObject[] showThese;

    public GameObject[] hideSingle;
    public GameObject[] showSingle;

    void OnClick() {
        foreach (GameObject go in hideThese) {
            // Null slots are skipped.
            if (go != null) {
                go.SetActive(false);
            }
        }
        foreach (GameObject go in showThese) {
            if (go != null) {
                go.SetActive(true);
            }
        }
        foreach (GameObject go in hideSingle) {
            if (go != null) {
                go.SetActive(false);
            }
        }
        foreach (GameObject go in showSingle) {
            if (go != null) {
                go.SetActive(true);
            }
        }
    }
}
