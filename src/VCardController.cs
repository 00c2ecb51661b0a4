/*
 * Shows a card for one of several VCardData objects. SetData activates the chosen object, copies
 * its texts and audio clips into the shared labels and audio sources, plays the name and opens the
 * labels tab. The tab methods switch between the labels view and the fun fact view, recolor the
 * tabs and control which clip plays.
 */
using UnityEngine;


public class VCardController : MonoBehaviour {
    
    public VCardData[] labelAndDataObjects;

    public UILabel label_ObjectName;
    public UILabel label_FunFact;

    public UISprite[] tabSprites;
    public Color selectedTabColor;

    public GameObject selection_LabelObjects;
    public GameObject selection_FunFactText;

    public AudioSource audio_Name;
    public AudioSource audio_FunFact;

    public GameObject optionalExitFunctionReceiver = null;
    public string optionalExitFunctionName = null;



	/// <summary>
	/// _index must lie within labelAndDataObjects; every other data object is deactivated.
	/// </summary>
	public void SetData(int _index)
    {
        for(int i = 0; i < labelAndDataObjects.Length; i++)
        {
            labelAndDataObjects[i].gameObject.SetActive(i == _index);
        }
        label_ObjectName.text = labelAndDataObjects[_index].text_Name;
        label_FunFact.text = labelAndDataObjects[_index].text_funFact;
        audio_FunFact.clip = labelAndDataObjects[_index].audio_funFact;
        audio_Name.clip = labelAndDataObjects[_index].audio_name;
        audio_Name.Play();

        SelectLabels();
    }
    
    public void SelectLabels()
    {
        selection_LabelObjects.SetActive(true);
        selection_FunFactText.SetActive(false);
        // Switching back to labels silences the fun fact.
        audio_FunFact.Stop();

        SetTabColor(0);
        
    }

    public void SelectFunFact()
    {
        selection_LabelObjects.SetActive(false);
        selection_FunFactText.SetActive(true);
        PlayFunFactAudio();

        SetTabColor(1);
    }

    public void SelectVideo()
    {
        Debug.Log("Play video for: " + label_ObjectName.text);
    }

    /// <summary>
    /// Stopping before Play restarts the name clip from its beginning and cuts off the fun fact.
    /// </summary>
    public void PlayNameAudio()
    {
        audio_FunFact.Stop();
        audio_Name.Stop();
        audio_Name.Play();
    }

    public void PlayFunFactAudio()
    {
        audio_FunFact.Stop();
        audio_FunFact.Play();
        audio_Name.Stop();
    }

    public void ExitVCard()
    {
        gameObject.SetActive(false);
        if (optionalExitFunctionReceiver) {
            // With DontRequireReceiver, no error is raised when the receiver has no method of that
            // name.
            optionalExitFunctionReceiver.SendMessage(optionalExitFunctionName, SendMessageOptions.DontRequireReceiver);
        }
    }

    void SetTabColor(int _index)
    {
        for(int i = 0; i < tabSprites.Length; i++)
        {
            // Tab 0 is labels and tab 1 is the fun fact; the selected tab takes selectedTabColor
            // and the rest turn white.
            tabSprites[i].color = i == _index ? selectedTabColor : Color.white;
        }
    }
}
