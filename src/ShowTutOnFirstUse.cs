/*
 * Shows the tutorial screen the first time this object is enabled on a device, and stores that
 * fact in PlayerPrefs.
 */
using UnityEngine;

public class ShowTutOnFirstUse : MonoBehaviour {

    public GameObject tutorialScreen;

    int seenTutBefore;
	// Use this for initialization
	void Awake () 
    {
        // Read only here in Awake and never changed afterwards, so OnEnable checks the value from
        // load time.
        seenTutBefore = PlayerPrefs.GetInt("seenTutBefore", 0);
	}
	
    void OnEnable()
    {
        if (seenTutBefore == 0)
        {
            tutorialScreen.SetActiveRecursively(true);
            PlayerPrefs.SetInt("seenTutBefore", 1);
            PlayerPrefs.Save();
        }
    }
}
