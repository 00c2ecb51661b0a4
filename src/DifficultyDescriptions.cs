/*
 * Every frame, updates a title and a rule summary to match the difficulty chosen on a slider.
 */
using UnityEngine;

public class DifficultyDescriptions : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel descLabel;

    public UISlider sliderBar;

    public string easyDesc = "-Tap all bugs to zap\n-Playfield rotates\n-Tablecloth active";
    public string normDesc = "-Double points!\n-Normal zapping rules\n-Playfield rotates\n-Tablecloth active";
    public string hardDesc = "-4x points!\n-Normal zapping rules\n-No rotating playfield\n-No tablecloth";
    // Use this for initialization
    void Start()
    {
   
    }

    // Update is called once per frame
    void Update()
    {
        // Only the exact values 0, 0.5 and 1 change the labels. Any other slider value leaves the
        // previous text showing.
        if (sliderBar.sliderValue == 0)
        {
            descLabel.text = easyDesc;
            // The bracketed hex code is an NGUI colour tag that tints the word after it.
            titleLabel.text = "DIFFICULTY: [00cc33]Easy";
        }

        if(sliderBar.sliderValue == 0.5f)
        {
            descLabel.text = normDesc;
            titleLabel.text = "DIFFICULTY: [cccc33]Normal";
        }
        if(sliderBar.sliderValue == 1)
        {
            descLabel.text = hardDesc;
            titleLabel.text = "DIFFICULTY: [c82f23]Hard";
        }
    }
}
