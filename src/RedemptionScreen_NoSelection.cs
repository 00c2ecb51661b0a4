/*
 * Drives a code redemption screen: a submitted code is first checked and then redeemed through
 * static CodeRedemption events, and each result changes which feedback window is shown. The check
 * result supplies the puzzle that the success path of RedeemCode later unlocks and shows on the
 * unlock success screen, so a code must pass the check before RedeemCode is called. The screen
 * also offers in-app purchase and restore through IAPHandler, and after an unlock it routes to
 * build mode or play mode.
 */
using UnityEngine;

public class RedemptionScreen_NoSelection : MonoBehaviour
{
    public MainController mainController;

    //This object will contain the other windows
    public GameObject CR_Busy;
    public GameObject CR_CodeValid;
    public UILabel CR_Label_CodeValid_TypeUses;
    public GameObject CR_Bad_NoMoreUses;
    public GameObject CR_Bad_NoInternet;
    public GameObject CR_Bad_InvalidCode;
    public GameObject CR_Bad_CodeTooShort;
    public GameObject CR_Bad_CodeTooLong;
    public GameObject CR_Good_Success;
    public UILabel CR_Label_GoodSuccess_Type;
    public GameObject CR_Bad_ErrorRedeeming;

    public UITexture unlockedIcon;
    public UIInput codeInput;

    private int cPuzzleIndex;
    private bool working;
    private CodeRedemption.PuzzleType puzzleType;
    private string puzzleID;
	private PuzzleStatsNode puzzleStatsNode;

    private string codeEntered = string.Empty;
    
    //Code Redemption Screen
    public GameObject Screen_CodeRedemption;
    public GameObject Screen_IAP;
    public GameObject Screen_UnlockSuccess;
    public UILabel label_UnlockSuccess;
    public UITexture textureThumbnail_UnlockSuccess;
	public GameObject buildPuzzleSelectionMenu;
	public GameObject[] buildPuzzleSelections;



    public void EnterCode(string _code)
    {
        // A code equal to this placeholder string is ignored, and nothing is submitted.
        if(_code == "-----------")
        {
            return;
        }
        codeEntered = _code;
        SubmitCode();
    }

    //Check the code. It either passes at this point or it doesn't
    public void SubmitCode()
    {
        //disable all objects
        ToggleCodeWindows(CR_Busy);
        //start the check
        CodeRedemption.OnCheckCode += HandleOnCheckCode;
        // The handler is attached before the call, so a result raised during CheckCode is still
        // received.
        CodeRedemption.CheckCode(codeEntered);

        //set a bool that means we're waiting on the server/other people
        working = true;
    }

    //iOS sucks
    void CheckIfWorking()
    {
        // Calling this while a check is still pending gives up on that check: it shows the
        // no-internet window and, through the handler, unsubscribes, so a later answer is ignored.
        if(working)
        {
            HandleOnCheckCode(codeEntered, CodeRedemption.CheckCodeStatus.CODE_BAD_CONNECTION, -1);
        }
    }

    void HandleOnCheckCode(string code, CodeRedemption.CheckCodeStatus status, int usesRemain = -1)
    {
        working = false;
        // Detaching here means this handler reacts to one result for each subscription.
        CodeRedemption.OnCheckCode -= HandleOnCheckCode;

        Debug.Log("Code: " + code);
        Debug.Log("status: " + status);

        //check the status. We could also query it if needed
        switch(status)
        {
            case CodeRedemption.CheckCodeStatus.CODE_BAD_CONNECTION:
                ToggleCodeWindows(CR_Bad_NoInternet);
                break;
            case CodeRedemption.CheckCodeStatus.CODE_BAD_INVALID:
                ToggleCodeWindows(CR_Bad_InvalidCode);
                break;
            case CodeRedemption.CheckCodeStatus.CODE_BAD_TOOLONG:
                ToggleCodeWindows(CR_Bad_CodeTooLong);
                break;
            case CodeRedemption.CheckCodeStatus.CODE_BAD_TOOSHORT:
                ToggleCodeWindows(CR_Bad_CodeTooShort);
                break;
            case CodeRedemption.CheckCodeStatus.CODE_OK:
                ToggleCodeWindows(CR_CodeValid);
                // The checked puzzle's stats node is kept here because the success path of
                // HandleOnRedeemCode reads it.
                puzzleID = CodeRedemption.puzzleID;
				puzzleStatsNode = PuzzleStatsController.i.GetStatsByID(puzzleID);

				// For example, the text is the puzzle name, a line break and then "Uses Remaining:
				// 3".
				CR_Label_CodeValid_TypeUses.text = puzzleStatsNode.name + "\nUses Remaining: " + usesRemain;
                break;
            default:
                ToggleCodeWindows(CR_Bad_InvalidCode);
                break;
        }
    }

    //When the code can't be redeemed (IAP restore, invalid well-formed code), start over
    public void ResetCode()
    {
        codeEntered = string.Empty;
        // UpdateLabel refreshes the input's visible label after the value is set; the windows are
        // left as they are.
        codeInput.value = "Tap Here To Enter Code";
        codeInput.UpdateLabel();
    }

    //If we're here, the code has been checked, everything seems fine, redeem it
    public void RedeemCode()
    {
        //disable all
        ToggleCodeWindows(CR_Busy);

        //redeem it for real
        CodeRedemption.OnRedeemCode += HandleOnRedeemCode;
        CodeRedemption.RedeemCode(codeEntered);
    }

    void HandleOnRedeemCode(string code, CodeRedemption.RedeemCodeStatus status)
    {
        Debug.Log("Redemption successful");
        //redemption attempt finished (either good or bad)
        if( status == CodeRedemption.RedeemCodeStatus.CODE_BAD_ERROR ||
            status == CodeRedemption.RedeemCodeStatus.CODE_BAD_MAXUSES ||
            status == CodeRedemption.RedeemCodeStatus.CODE_BAD_NOTCHECKED_OR_OFFLINE)
        {
            ToggleCodeWindows(CR_Bad_ErrorRedeeming);
        }
            
        else if (status == CodeRedemption.RedeemCodeStatus.CODE_OK)
        {
            // gameObject is none of the listed windows, so passing it hides them all.
            ToggleCodeWindows(gameObject);

            //send it to the content manager to unlock! Only touch ContentManager from here.
            ToggleIcon();
            // The unlock uses the index of the node stored by the CODE_OK check.
            mainController.contentManager.UnlockProduct(puzzleStatsNode.puzzleIndex);
            Screen_IAP.SetActive(false);
            Screen_CodeRedemption.SetActive(false);
            Screen_UnlockSuccess.SetActive(true);
            label_UnlockSuccess.text = puzzleStatsNode.name;
            textureThumbnail_UnlockSuccess.mainTexture = puzzleStatsNode.puzzleThumbnail;
        }
    }

    void ToggleCodeWindows(GameObject _activeWindow)
    {
        // Activates only the window equal to _activeWindow, so any other object passed in hides
        // every window.
        CR_Busy.SetActive(CR_Busy == _activeWindow);
        CR_CodeValid.SetActive(CR_CodeValid == _activeWindow);
        CR_Bad_NoMoreUses.SetActive(CR_Bad_NoMoreUses == _activeWindow);
        CR_Bad_NoInternet.SetActive(CR_Bad_NoInternet == _activeWindow);
        CR_Bad_InvalidCode.SetActive(CR_Bad_InvalidCode == _activeWindow);
        CR_Bad_CodeTooShort.SetActive(CR_Bad_CodeTooShort == _activeWindow);
        CR_Bad_CodeTooLong.SetActive(CR_Bad_CodeTooLong == _activeWindow);
        CR_Good_Success.SetActive(CR_Good_Success == _activeWindow);
        CR_Bad_ErrorRedeeming.SetActive(CR_Bad_ErrorRedeeming == _activeWindow);
    }

    public void PurchaseIAP()
    {
        IAPHandler.OnPurchaseFinished += HandleOnPurchaseFinished;
        // The product ID is the shared prefix followed by the enum name of puzzleType.
        IAPHandler.MakePurchase(IAPHandler.productIDPrefix + puzzleType.ToString());
    }

    void HandleOnPurchaseFinished(bool wasSuccessful, string productID)
    {
        // The unlock uses cPuzzleIndex, not the productID passed back, and a failed purchase
        // changes nothing.
        if(wasSuccessful)
        {
            ContentManager.i.UnlockProduct(cPuzzleIndex);
        }
    }

    public void RestoreIAP()
    {
        IAPHandler.OnRestoreFinished += HandleOnRestoreFinished;
        IAPHandler.RestorePurchase(IAPHandler.productIDPrefix + puzzleType.ToString());
    }

    void HandleOnRestoreFinished(bool wasSuccessful, string productID)
    {
        if(wasSuccessful)
        {
            ContentManager.i.UnlockProduct(cPuzzleIndex);
        }
    }

    //Confirm purchase is here for the others
    public void ConfirmSuccessfulPurchaseRestore()
    {
        gameObject.SetActive(false);
    }
    
    public void ConfirmSuccessfulUnlock()
    {
        gameObject.SetActive(false);
        // Returns to the main menu after hiding this screen.
        mainController.screen_MainMenu.SetActive(true);
    }
	
	public void BuildUnlockedPuzzle()
	{		
		mainController.EnterBuildMode();
		buildPuzzleSelectionMenu.SetActive(false);
		for (int i = 0; i < buildPuzzleSelections.Length; ++i)
		{
			// Shows only the build selection whose array position equals the unlocked puzzle's
			// index, so this array must be ordered by puzzleIndex.
			buildPuzzleSelections[i].SetActive(i == puzzleStatsNode.puzzleIndex);
		}
		
		gameObject.SetActive(false);
	}

	public void PlayWithUnlockedPuzzle()
	{
		mainController.EnterPlayMode();
		gameObject.SetActive(false);
	}


    void ToggleIcon()
    {
    }
}
