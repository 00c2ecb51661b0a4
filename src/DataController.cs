/*
 * Drives the princess save and load screen. Enabling the screen shows the top Save and Load
 * buttons. OnSaveButton and OnLoadButton switch the mode, hide the top buttons and rebuild a
 * scrolling grid with one clone of NewPrincessButton for each name in
 * DressupHandler.Instance.PrincessNames. Each clone's SendMessageOnTap sends SavePrincessSlot or
 * LoadPrincessSlot, with its slot number, back here. Clones are kept in TempButtons and destroyed
 * on every rebuild, on GoBack and on OnDisable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

public class DataController : MonoBehaviour 
{
    /// <summary>
    /// Records which list is showing. Update relies on None to keep the template button hidden
    /// while no list is up.
    /// </summary>
    private enum DataMode
    {
        None,
        Load,
        Save,
    }
    private DataMode currentMode;

    /// <summary>
    /// Template for every list entry. In save mode the template itself stays visible as the entry
    /// for a new save.
    /// </summary>
    public GameObject NewPrincessButton;

    public UIGrid mUiGrid;
    public UIScrollView mUiDragPanel;
    /// <summary>
    /// Clones made for the current list. Each list rebuild empties it, and so do GoBack and closing
    /// the screen.
    /// </summary>
    public List<GameObject> TempButtons;

    //Bottom Buttons
    public GameObject backButton;
    public GameObject closeButton;
    public GameObject saveButtonBottom;
    public GameObject loadButtonBottom;
   
    //Top Buttons
    public GameObject saveButtonTop;
    public GameObject loadButtonTop;

    public GameObject introInfo;
   
	/// <summary>
	/// Each time the screen opens, it resets to the start view, with only Close, the top Save and
	/// Load buttons and the intro text showing.
	/// </summary>
	void OnEnable()
    {
        currentMode = DataMode.None;
        saveButtonBottom.SetActive(false);
        loadButtonBottom.SetActive(false);
        backButton.SetActive(false);
        saveButtonTop.SetActive(true);
        loadButtonTop.SetActive(true);
        closeButton.SetActive(true);
        NewPrincessButton.SetActive(false);
        introInfo.SetActive(true);
    }

    /// <summary>
    /// Destroys the clones so reopening starts with no stale entries. The null check skips clones
    /// that were already destroyed.
    /// </summary>
    void OnDisable()
    {
        currentMode = DataMode.None;
        foreach(GameObject currentButton in TempButtons)
        {
            if(currentButton != null)
            {
                Destroy(currentButton);
            }
        }

        TempButtons.Clear();
    }

    void Start()
    {
    }

    void Update()
    {
        // Hides the template again if something reactivated it while no list is showing.
        if(currentMode == DataMode.None && NewPrincessButton.active)
        {
            NewPrincessButton.SetActive(false);
        }
    }

    #region Save Controls

    //Go to Create save game screen
    void OnSaveButton()
    {
        // Also runs after every save, so the rebuilt list includes a newly saved name.
        introInfo.SetActive(false);
        currentMode = DataMode.Save;
        // Destroy is deferred to the end of the frame, so the list can be cleared straight
        // afterwards.
        foreach (GameObject currentButton in TempButtons)
        {
            currentButton.active = false;
            if (currentButton != null)
            {
                Destroy(currentButton);
            }
        }

        TempButtons.Clear();
        saveButtonBottom.SetActive(true);
        loadButtonBottom.SetActive(false);
        backButton.SetActive(true);
        closeButton.SetActive(false);
        saveButtonTop.SetActive(false);
        loadButtonTop.SetActive(false);

        // Asks UIGrid to lay out its children again and scrolls the panel back to the top.
        mUiGrid.repositionNow = true;
        mUiDragPanel.ResetPosition();

        // The template is set up as the new-save entry before it is cloned, so each clone starts
        // with that label, which is then overwritten below.
        NewPrincessButton.SetActive(true);
        NewPrincessButton.GetComponentInChildren<UILabel>().text = LanguageAssets.GetText("defaultName");
        NewPrincessButton.GetComponent<PrincessSaveNode>().SetPrincess(LanguageAssets.GetText("defaultName"));

        // Clone i gets slot i + 1, which leaves slot 0 for a new save. For example, with names [A,
        // B], the clones send SavePrincessSlot(1) and SavePrincessSlot(2), which map back to
        // PrincessNames[0] and PrincessNames[1].
        for (int i = 0; i < DressupHandler.Instance.PrincessNames.Count; i++)
        {
            GameObject cachedNewButton = Instantiate(NewPrincessButton) as GameObject;
            TempButtons.Add(cachedNewButton);
            if (!cachedNewButton.active)
            {
                cachedNewButton.SetActive(true);
            }
      
            // Parenting the clone under the template's grid parent and resetting its scale and
            // position lets UIGrid place it on the next reposition.
            cachedNewButton.transform.parent = NewPrincessButton.transform.parent;
            cachedNewButton.transform.localScale = Vector3.one;
            cachedNewButton.transform.localPosition = Vector3.zero;
            
            //Modify prefab
            cachedNewButton.name = "z_" + DressupHandler.Instance.PrincessNames[i];
            cachedNewButton.GetComponentInChildren<UILabel>().text = DressupHandler.Instance.PrincessNames[i];
            // DontRequireReceiver means a clone with no SetPrincess handler gets no error.
            cachedNewButton.SendMessage("SetPrincess", DressupHandler.Instance.PrincessNames[i],SendMessageOptions.DontRequireReceiver);
            SendMessageOnTap cachedMover = cachedNewButton.GetComponentInChildren<SendMessageOnTap>();
            cachedMover.option = i + 1;
            cachedMover.message = "SavePrincessSlot";
        }
        // Lays the grid out again now that all clones exist.
        mUiGrid.repositionNow = true;
        mUiDragPanel.ResetPosition();
    }

    //Go back to the start buttons
    void GoBack()
    {
        // Removes every list entry before the view returns to the start buttons.
        foreach (GameObject currentButton in TempButtons)
        {
            currentButton.active = false;
            if (currentButton != null)
            {
                Destroy(currentButton);
            }
        }
        TempButtons.Clear();
        mUiGrid.repositionNow = true;
        mUiDragPanel.ResetPosition();

        NewPrincessButton.SetActive(false);
        currentMode = DataMode.None;
        introInfo.SetActive(true);
        saveButtonBottom.SetActive(false);
        loadButtonBottom.SetActive(false);
        backButton.SetActive(false);

        // The bottom buttons hide immediately, while Close and the top buttons come back at the
        // end of the frame.
        StartCoroutine("WaitAFrameForCloseButton");
    }

    //Wait an end of frame so save button collider doesn't collide with Close collider
    IEnumerator WaitAFrameForCloseButton()
    {
        yield return new WaitForEndOfFrame();
        closeButton.SetActive(true);
        saveButtonTop.SetActive(true);
        loadButtonTop.SetActive(true);
    }

    //Slot number 0 means new save slot, for the rest, reference the princess names list for names
    void SavePrincessSlot(int slotNumber)
    {
        // 0 is the new-save entry. Any other number is an index into PrincessNames plus one.
        if (slotNumber == 0)
        {
            //New screen
            Debug.Log("NEW PRINCESS SAVE");
            // Opens a native Android text prompt. The answer arrives later through the two events
            // subscribed below.
            Prime31.EtceteraAndroid.showAlertPrompt(LanguageAssets.GetText("defaultName"), "Enter a Name for your Princess.", "Princess", "", "Save", "Cancel");
            // Both handlers call ClearSaveListen, so a finished or cancelled prompt leaves neither
            // handler attached to the events.
            Prime31.EtceteraAndroidManager.promptFinishedWithTextEvent += ConfirmSaveName; //Listen for name
            Prime31.EtceteraAndroidManager.promptCancelledEvent += ClearSaveListen; //Cancel stop naming
           
        }
        else
        {
            // For example, slot 2 overwrites the save named PrincessNames[1].
            Debug.Log("SAVE: " + DressupHandler.Instance.PrincessNames[slotNumber - 1]);
            //Save data
            DressupHandler.Instance.SaveData(DressupHandler.Instance.PrincessNames[slotNumber-1]);

            OnSaveButton(); //Update the list of princesses
        }
    }

    /// <summary>
    /// Detaches both prompt handlers. It runs on cancel, and ConfirmSaveName calls it first thing.
    /// </summary>
    void ClearSaveListen()
    {
        Prime31.EtceteraAndroidManager.promptFinishedWithTextEvent -= ConfirmSaveName;
        Prime31.EtceteraAndroidManager.promptCancelledEvent -= ClearSaveListen;
        return;
    }

    void ConfirmSaveName(string name)
    {
        ClearSaveListen();
       
       
        // Contains on strings compares exactly and is case-sensitive. A matching name shows an
        // alert and nothing is saved, so overwriting only happens by tapping the existing entry.
        if (DressupHandler.Instance.PrincessNames.Contains(name))
        {
            Prime31.EtceteraAndroid.showAlert("Duplicate name!", name + " already exists, tap the name in the list to overwrite the last save", "OK");
            return;
        }

        DressupHandler.Instance.SaveData(name);
        OnSaveButton();
    }

    #endregion

    #region Load Controls

    /// <summary>
    /// Load slots index PrincessNames directly, unlike save slots, which are offset by one.
    /// </summary>
    void LoadPrincessSlot(int slotNumber)
    {
        if (DressupHandler.Instance.PrincessNames[slotNumber] == null)
        {
            return;
        }
        Debug.Log("LOAD: " + DressupHandler.Instance.PrincessNames[slotNumber]);
        DressupHandler.Instance.LoadData(DressupHandler.Instance.PrincessNames[slotNumber]);
        // After the data loads, hands control to UIController with the "LOADPRINCESS" selection.
        UIController.instance.MakeSelection("LOADPRINCESS");
    }

    void OnLoadButton()
    {
        introInfo.SetActive(false);
        currentMode = DataMode.Load;
        foreach (GameObject currentButton in TempButtons)
        {
            currentButton.active = false;
            if (currentButton != null)
            {
                Destroy(currentButton);
            }
        }
        TempButtons.Clear();
        mUiGrid.repositionNow = true;
        mUiDragPanel.ResetPosition();

        // Load mode has no new-save entry, so the template stays hidden.
        NewPrincessButton.SetActive(false);
        saveButtonBottom.SetActive(false);
        loadButtonBottom.SetActive(true);
        backButton.SetActive(true);
        closeButton.SetActive(false);
        saveButtonTop.SetActive(false);
        loadButtonTop.SetActive(false);
        int count = 0;
        for (int i = 0; i < DressupHandler.Instance.PrincessNames.Count; i++)
        {
            GameObject cachedNewButton = Instantiate(NewPrincessButton) as GameObject;
            TempButtons.Add(cachedNewButton);
            if (!cachedNewButton.active)
            {
                cachedNewButton.SetActive(true);
            }
            cachedNewButton.transform.parent = NewPrincessButton.transform.parent;
            cachedNewButton.transform.localScale = Vector3.one;
            cachedNewButton.transform.localPosition = Vector3.zero;

            //Modify prefab
            cachedNewButton.name = "z_" + DressupHandler.Instance.PrincessNames[i];
            cachedNewButton.GetComponentInChildren<UILabel>().text = DressupHandler.Instance.PrincessNames[i];
            cachedNewButton.SendMessage("SetPrincess", DressupHandler.Instance.PrincessNames[i], SendMessageOptions.DontRequireReceiver);
            SendMessageOnTap cachedMover = cachedNewButton.GetComponentInChildren<SendMessageOnTap>();
            // Slots are zero-based here: clone i loads PrincessNames[i].
            cachedMover.option = i;
            cachedMover.message = "LoadPrincessSlot";
            count++;
        }

        // When there are no saved names, one placeholder clone shows the "noData" text. Its
        // SendMessageOnTap is destroyed, so tapping it sends no load message.
        if (count == 0)
        {
            GameObject cachedNewButton = Instantiate(NewPrincessButton) as GameObject;
            TempButtons.Add(cachedNewButton);
            cachedNewButton.SetActive(true);
            cachedNewButton.transform.parent = NewPrincessButton.transform.parent;
            cachedNewButton.transform.localScale = Vector3.one;
            cachedNewButton.transform.localPosition = Vector3.zero;
            cachedNewButton.GetComponentInChildren<UILabel>().text = LanguageAssets.GetText("noData");
            cachedNewButton.SendMessage("SetPrincess", "No Saves Available", SendMessageOptions.DontRequireReceiver);
            Destroy(cachedNewButton.GetComponentInChildren<SendMessageOnTap>());
        }
        mUiGrid.repositionNow = true;
        mUiDragPanel.ResetPosition();
    }


    #endregion
}
