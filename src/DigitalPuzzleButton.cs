/*
 * A puzzle selection button. It finds its preview texture name, lock icon and name label among its
 * direct children by exact name, and shows the lock while ContentManager reports its product
 * locked. On click it records the puzzle id for code redemption. It then hands the index to a
 * redemption screen, opens the puzzle when it is unlocked or free, or passes the index to
 * MainController.i.SelectPuzzle.
 */
using UnityEngine;

public class DigitalPuzzleButton : MonoBehaviour
{
    public CodeRedemption.PuzzleType puzzleType;
    GameObject myLock;
    string myTextureName;
    LanguageLabel puzzleNameLabel;
    PuzzleStats myStats;
    DigitalPuzzleController controller;
    ContentManager cManager;
    
    public RedemptionScreen redemptionScreen;

    public bool ignoreClicks = false;

    /// <summary>
    /// Looked up by the label's key on each read, so it follows the current language text.
    /// </summary>
    string myPuzzleName
    {
        get
        {
            return LanguageAssets.GetText(puzzleNameLabel.key);
        }
    }

    void Awake()
    {
        // Only direct children are searched; a missing child leaves its field null.
        foreach (Transform t in transform)
        {
            if (t.name == "PuzzlePreview")
            {
                myTextureName = t.GetComponent<UITexture>().mainTexture.name;
            }
            else if (t.name == "Lock")
            {
                myLock = t.gameObject;
            }
            else if (t.name == "Label")
            {
                puzzleNameLabel = t.GetComponent<LanguageLabel>();
            }
        }
        myStats = GetComponent<PuzzleStats>();
    }

    void Start()
    {
        // Until this runs cManager is null, so the UpdateLock from the first OnEnable does nothing
        // and this call sets the lock.
        if(cManager == null)
        {
            cManager = ContentManager.i;
        }
		UpdateLock();
    }

    void OnClick()
    {
        if(ignoreClicks)
        {
            return;
        }
        // Set before any branch, so a later code check or redeem compares against this puzzle.
        CodeRedemption.puzzleID = myStats.puzzleID;
        if (redemptionScreen != null)
        {
            redemptionScreen.ChooseIAPPuzzle(gameObject.GetComponent<PuzzleStats>().puzzleIndex);
        }
        else
        {
            if (controller == null)
            {
                controller = DigitalPuzzleController.i;
            }
            
            // A free puzzle opens even when its product is locked.
            if (cManager.isProductUnlocked(myStats.puzzleIndex) || myStats.freePuzzle)
            {
                controller.SetPuzzleData(myPuzzleName, puzzleType, myTextureName);
            }
            else
            {
                MainController.i.SelectPuzzle(myStats.puzzleIndex);
            }
        }
    }
    private void OnEnable()
    {
        UpdateLock();
    }
    
    public void UpdateLock()
    {
        // Skips the update until both the manager and the lock child are known.
        if (cManager && myLock)
        {
            myLock.SetActive(!cManager.isProductUnlocked(myStats.puzzleIndex));
        }
    }
}
