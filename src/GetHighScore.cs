/*
 * Appends the "highScore" value stored in PlayerPrefs to a label's text, and rebuilds the label
 * whenever the stored value changes.
 */
using UnityEngine;

public class GetHighScore : MonoBehaviour {

    UILabel mLabel;
	// Use this for initialization

    public int highScore;

    void Awake()
    {
        mLabel = gameObject.GetComponent<UILabel>();
    }
	void Start () 
    {
        
	}

    void OnEnable()
    {
        highScore = PlayerPrefs.GetInt("highScore", 0);
        
        // Removes every digit so the old score disappears before the new one is appended. Digits
        // in the label's own caption are removed as well.
        for (int i = 0; i < 10; i++ )
        {
            mLabel.text = mLabel.text.Replace("" + i, "");
        }

        mLabel.text += highScore;
    }
	// Update is called once per frame
	void Update () {

        // Polls PlayerPrefs each frame and refreshes the label when the stored value changes.
        if (highScore != PlayerPrefs.GetInt("highScore"))
        {
            OnEnable();
        }
	}
}
