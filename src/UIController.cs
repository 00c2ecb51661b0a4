/*
 * Drives the dress-up menus and routes taps and button commands to the doll. Start finds missing
 * references, subscribes CheckChoice to taps and sets continuous autofocus. CheckChoice raycasts
 * each tap from the UI camera and sends OnTap to the collider it hits. MakeSelection turns command
 * strings into panel changes or into indexed calls on the doll. The Show and Hide methods make one
 * choice panel visible at a time.
 */
using UnityEngine;
using Vuforia;

public class UIController : MonoBehaviour
{
    public enum GameState
    {
        None,
        Dress,
        Play
    }

    /// <summary>
    /// Assigned in Start, so any read of instance before this Start runs finds null.
    /// </summary>
    public static UIController instance;
    // UI State variable
    GameState gs;
    public GameState cState 
    { 
        get 
        {
            return gs;
        } 
        set
        {
            // Logs the old and new state on every set, even when they are equal.
            Debug.Log("state changed " + gs + " : " + value);
            gs = value;
        } 
    }

    public GameObject hairChoices;
    public GameObject dressChoices;
    public GameObject shoeChoices;
    public GameObject skinChoices;
    public GameObject dataChoices;
    public GameObject topChoices;
    public GameObject hideChoiceToggle;
    public GameObject lowerBackground;
    public GameObject dressUI;
    public DressupHandler doll;

    public UICamera uiCam;

    void Start()
    {
        if (doll == null)
        {
            doll = FindObjectOfType(typeof(DressupHandler)) as DressupHandler;
        }

        instance = this;

        if (uiCam == null)
        {
            uiCam = FindObjectOfType(typeof(UICamera)) as UICamera;
        }

        // Paired with the removal in OnDestroy so the static event stops calling this object once
        // it is destroyed.
        FingerGestures.OnTap += CheckChoice;

        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }

    void OnDestroy()
    {
        FingerGestures.OnTap -= CheckChoice;
    }

    public void CheckChoice(Vector2 pos1)
    {
        RaycastHit hit;
        // Screen coordinates become a ray from the UI camera, with the z of the point left at 0;
        // only the first collider hit gets the message.
        Ray ray = uiCam.GetComponent<Camera>().ScreenPointToRay(new Vector3(pos1.x, pos1.y));
        if (Physics.Raycast(ray, out hit))
        {
            // DontRequireReceiver lets objects without an OnTap method be tapped without error.
            hit.collider.gameObject.SendMessage("OnTap", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Shows the lower background and the hair panel and hides the dress, shoe and skin panels.
    /// ShowDress, ShowSkin and ShowShoe follow the same pattern for their own panel. None of them
    /// touch topChoices. Each change is made only when the current state differs.
    /// </summary>
    public void ShowHair()
    {
        if (lowerBackground.active == false)
        {
            lowerBackground.SetActive(true);
        }

        if (hairChoices.active == false)
        {
            hairChoices.SetActive(true);
        }

        if (dressChoices.active == true)
        {
            dressChoices.SetActive(false);
        }

        if (shoeChoices.active == true)
        {
            shoeChoices.SetActive(false);
        }

        if (skinChoices.active == true)
        {
            skinChoices.SetActive(false);
        }
    }

    public void ShowDress()
    {
        if (lowerBackground.active == false)
        {
            lowerBackground.SetActive(true);
        }

        if (hairChoices.active == true)
        {
            hairChoices.SetActive(false);
        }

        if (dressChoices.active == false)
        {
            dressChoices.SetActive(true);
        }

        if (shoeChoices.active == true)
        {
            shoeChoices.SetActive(false);
        }

        if (skinChoices.active == true)
        {
            skinChoices.SetActive(false);
        }
    }

    public void ShowSkin()
    {
        if (lowerBackground.active == false)
        {
            lowerBackground.SetActive(true);
        }

        if (hairChoices.active == true)
        {
            hairChoices.SetActive(false);
        }

        if (dressChoices.active == true)
        {
            dressChoices.SetActive(false);
        }

        if (shoeChoices.active == true)
        {
            shoeChoices.SetActive(false);
        }

        if (skinChoices.active == false)
        {
            skinChoices.SetActive(true);
        }
    }

    public void ShowShoe()
    {
        if (lowerBackground.active == false)
        {
            lowerBackground.SetActive(true);
        }

        if (hairChoices.active == true)
        {
            hairChoices.SetActive(false);
        }

        if (dressChoices.active == true)
        {
            dressChoices.SetActive(false);
        }

        if (shoeChoices.active == false)
        {
            shoeChoices.SetActive(true);
        }

        if (skinChoices.active == true)
        {
            skinChoices.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the background, all choice panels, the top bar and the data panel.
    /// </summary>
    public void HideChoices()
    {
        if (lowerBackground.active == true)
        {
            lowerBackground.SetActive(false);
        }

        if (hairChoices.active == true)
        {
            hairChoices.SetActive(false);
        }

        if (dressChoices.active == true)
        {
            dressChoices.SetActive(false);
        }

        if (shoeChoices.active == true)
        {
            shoeChoices.SetActive(false);
        }

        if (skinChoices.active == true)
        {
            skinChoices.SetActive(false);
        }

        if (topChoices.active == true)
        {
            topChoices.SetActive(false);
        }

        // Only this reference is tested for presence, so it may be left unassigned; the other
        // panels must be set.
        if (hideChoiceToggle)
        {
            hideChoiceToggle.SetActive(false);
        }

   if (dataChoices.active == true)
        {
            dataChoices.SetActive(false);
        }
    }


public void ShowChoices()
    {
        if (topChoices.active == false)
        {
            topChoices.SetActive(true);
        }

        if (hideChoiceToggle)
        {
            hideChoiceToggle.SetActive(true);
        }
    }


    /// <summary>
    /// Opens the dress UI with the dress panel and top bar showing.
    /// </summary>
    public void ShowDressMode()
    {
        dressUI.SetActive(true);
        ShowDress();
        topChoices.SetActive(true);
    }

    public void MakeSelection(string choice)
    {
        // Uppercasing makes all matches below case-insensitive, so "ShowHair" and "SHOWHAIR" act
        // the same.
        choice = choice.ToUpper();

        if (choice == "BTN_DATACLOSE")
        {
            HideChoices();
            ShowDressMode();
            return;
        }

        // Unlike the other exact commands this one does not return; the later checks still run,
        // and none of them matches this string.
        if (choice == "LOADPRINCESS")
        {
            HideChoices();
            ShowDressMode();
        }

        if (choice == "SAVEDRESS")
        {
            HideChoices();
            dataChoices.SetActive(true);
            return;
        }

        if (choice == "SHOWHAIR")
        {
            ShowHair();
            return;
        }

        if (choice == "SHOWDRESS")
        {
            ShowDress();
            return;
        }

        if (choice == "SHOWSKIN")
        {
            ShowSkin();
            return;
        }

        if (choice == "SHOWSHOE")
        {
            ShowShoe();
            return;
        }

        if (choice == "HIDECHOICES")
        {
            HideChoices();
            return;
        }

        if (choice == "SHOWCHOICES")
        {
            ShowChoices();
            return;
        }


        // The exact commands are handled first. After that, a keyword is stripped and the
        // remainder is parsed as an index; for example, "DressPrint3" becomes "DRESSPRINT3", then
        // "3", then SetDressTexture(3, true). DRESSPATTERN and DRESSPRINT must be tested before
        // DRESS because both contain it. If the parse fails, for example on "DRESSX", no later
        // branch is tried and nothing happens.
        int index = 0;

        if (choice.Contains("DRESSPATTERN"))
        {
            if (int.TryParse(choice.Replace("DRESSPATTERN", string.Empty), out index))
            {
                doll.SetDressTexture(index, false);
                return;
            }
        }
        else if (choice.Contains("DRESSPRINT"))
        {
            if (int.TryParse(choice.Replace("DRESSPRINT", string.Empty), out index))
            {
                doll.SetDressTexture(index, true);
                return;
            }
        }
        else if (choice.Contains("DRESS"))
        {
            if (int.TryParse(choice.Replace("DRESS", string.Empty), out index))
            {
                doll.SetDressModel(index);
                return;
            }
        }
        else if (choice.Contains("HAIR"))
        {
            if (int.TryParse(choice.Replace("HAIR", string.Empty), out index))
            {
                doll.SetHairModel(index);
                return;
            }
        }
        else if (choice.Contains("SKIN"))
        {
            if (int.TryParse(choice.Replace("SKIN", string.Empty), out index))
            {
                doll.SetFace(index);
                return;
            }
        }
        else if (choice.Contains("EFFECT"))
        {
            if (int.TryParse(choice.Replace("EFFECT", string.Empty), out index))
            {
                doll.play.SetEffect(index);
                return;
            }
        }
        else if (choice.Contains("ACTION"))
        {
            if (int.TryParse(choice.Replace("ACTION", string.Empty), out index))
            {
                doll.play.ChangeAction(index);
                return;
            }
        }
        else if (choice.Contains("SHOE"))
        {
        }
    }
}
