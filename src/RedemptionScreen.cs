/*
 * Drives the unlock screens for one puzzle, either by redeeming a code or by an in-app purchase or
 * restore. A puzzle is chosen first through SetPuzzleToUnlock or ChooseIAPPuzzle, which set the
 * stats node every later step reads. SubmitCode asks CodeRedemption to check the typed code. Its
 * callback shows an error window or, on success, goes on to RedeemCode, whose callback unlocks the
 * product and opens the success screen. The check and redeem handlers are added to their static
 * events just before each request and removed when they run.
 */
using UnityEngine;

public class RedemptionScreen : MonoBehaviour {
    public MainController mainController;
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

    public NewNodeController newNodeController;

    public GameObject[] digitalPuzzlesExamples;

    public UIInput codeInput;

    private int cPuzzleIndex;
    private string codeEntered = string.Empty;
    private bool showCodeFirst = false;
    private bool working = false;
    private CodeRedemption.PuzzleType puzzleType;
    /// <summary>
    /// Must be set by SetPuzzleToUnlock or ChooseIAPPuzzle before any code, purchase or success
    /// step, since all of them read it.
    /// </summary>
    PuzzleStatsNode puzzleStatsNode;

    public GameObject Screen_CodeOrIAP;
    public GameObject Screen_CodeRedemption;
    public GameObject Screen_SelectIAP;
    public GameObject Screen_IAP;
    public GameObject Screen_UnlockSuccess;
    public UILabel label_UnlockSuccess;
    public UILabel label_UnlockSuccessExplore;
    public UILabel label_UnlockSuccessBuild;
    public UITexture textureThumbnail_UnlockSuccess;

    public GameObject buildPuzzleSelectionMenu;
    public GameObject[] buildPuzzleSelections;

    public void SetPuzzleToUnlock(int _puzzleIndex) {
        // The target puzzle's name is stored on CodeRedemption before any code is checked against
        // it.
        CodeRedemption.puzzleID = ContentManager.PuzzleNameByIndex(_puzzleIndex);

        puzzleStatsNode = PuzzleStatsController.i.GetStatsByIndex(_puzzleIndex);

        // Only the example whose array position equals the puzzle index is shown.
        for (int i = 0; i < digitalPuzzlesExamples.Length; i++) {
            digitalPuzzlesExamples[i].SetActive(i == _puzzleIndex);
        }
    }

    public void ChooseIAPPuzzle(int _puzzleIndex) {
        Debug.Log("IAP Chosen: " + _puzzleIndex);
        puzzleStatsNode = PuzzleStatsController.i.GetStatsByIndex(_puzzleIndex);

        Screen_IAP.SetActive(true);
        Screen_SelectIAP.SetActive(false);

        for (int i = 0; i < digitalPuzzlesExamples.Length; i++) {
            digitalPuzzlesExamples[i].SetActive(i == _puzzleIndex);
        }
    }

    /// <summary>
    /// Update handles this flag on the next frame, showing the code-entry screen alone and clearing
    /// the flag, so each call acts once.
    /// </summary>
    public void ShowCodeFirst() {
        showCodeFirst = true;
    }

    // Update is called once per frame
    void Update () {
        if (showCodeFirst) {
            showCodeFirst = false;

            Screen_CodeOrIAP.SetActive(false);
            Screen_CodeRedemption.SetActive(true);
            Screen_IAP.SetActive(false);
            Screen_SelectIAP.SetActive(false);
            Screen_UnlockSuccess.SetActive(false);
        }
    }

    void OnEnable() {
        // The code field is emptied every time the screen is opened.
        ResetCode();
    }

    public void CodeChange() { }

    public void EnterCode()
    {
        SubmitCode();
    }

    public void SubmitCode() {
        codeEntered = codeInput.value;

        ToggleCodeWindows(CR_Busy);
        // Subscribed before CheckCode runs, so a result reported during the call is still caught;
        // working stays true until the handler runs.
        CodeRedemption.OnCheckCode += HandleOnCheckCode;
        CodeRedemption.CheckCode(codeEntered);
        working = true;
    }

    void CheckIfWorking() {
        if (working) {
            HandleOnCheckCode(codeEntered, CodeRedemption.CheckCodeStatus.CODE_BAD_CONNECTION);
        }
    }

    /// <summary>
    /// usesRemain is -1 when the caller omits it. The handler removes itself first, so each
    /// SubmitCode gets one answer.
    /// </summary>
    void HandleOnCheckCode(string code, CodeRedemption.CheckCodeStatus status, int usesRemain = -1)
    {
        working = false;
        CodeRedemption.OnCheckCode -= HandleOnCheckCode;

        switch (status)
        {
            case CodeRedemption.CheckCodeStatus.CODE_BAD_CONNECTION:
                ToggleCodeWindows(CR_Bad_NoInternet);
                break;
            case CodeRedemption.CheckCodeStatus.CODE_BAD_INVALID:
                ToggleCodeWindows(CR_Bad_InvalidCode);
                break;
            case CodeRedemption.CheckCodeStatus.CODE_BAD_NOMOREUSES:
                ToggleCodeWindows(CR_Bad_NoMoreUses);
                break;
            case CodeRedemption.CheckCodeStatus.CODE_BAD_TOOLONG:
                ToggleCodeWindows(CR_Bad_CodeTooLong);
                break;
            case CodeRedemption.CheckCodeStatus.CODE_BAD_TOOSHORT:
                ToggleCodeWindows(CR_Bad_CodeTooShort);
                break;
            // A valid code writes the puzzle name and remaining uses into the valid-code label,
            // then goes straight on to redeeming it.
            case CodeRedemption.CheckCodeStatus.CODE_OK:
                CR_Label_CodeValid_TypeUses.text = puzzleStatsNode.name + "\nUses Remaining: " + usesRemain;
                RedeemCode();
                break;
            // Any status not listed is shown as an invalid code.
            default:
                ToggleCodeWindows(CR_Bad_InvalidCode);
                break;
        }
    }

    public void ResetCode()
    {
        codeEntered = string.Empty;
        codeInput.value = string.Empty;
        codeInput.UpdateLabel();
    }

    public void RedeemCode()
    {
        ToggleCodeWindows(CR_Busy);
        CodeRedemption.OnRedeemCode += HandleOnRedeemCode;
        CodeRedemption.RedeemCode(codeEntered);
    }

    void HandleOnRedeemCode(string code, CodeRedemption.RedeemCodeStatus status)
    {
        // Removed first so this handler answers a single redeem request.
        CodeRedemption.OnRedeemCode -= HandleOnRedeemCode;
        Debug.Log("Redemption successful");

        if (status == CodeRedemption.RedeemCodeStatus.CODE_BAD_ERROR || status == CodeRedemption.RedeemCodeStatus.CODE_BAD_NOTCHECKED_OR_OFFLINE)
        {
            ToggleCodeWindows(CR_Bad_ErrorRedeeming);
        }
        else if (status == CodeRedemption.RedeemCodeStatus.CODE_BAD_MAXUSES)
        {
            ToggleCodeWindows(CR_Bad_NoMoreUses);
        }
        else if (status == CodeRedemption.RedeemCodeStatus.CODE_OK) {
            // Passing the screen's own object matches none of the status windows, so all of them
            // are hidden before the success screen takes over.
            ToggleCodeWindows(gameObject);
            mainController.contentManager.UnlockProduct(puzzleStatsNode.puzzleIndex);
            ConfirmSuccessfulPurchaseRestore();

        }
    }

    /// <summary>
    /// Each status window is shown only if it is the object passed; any other object hides them
    /// all.
    /// </summary>
    void ToggleCodeWindows(GameObject _activeWindow) {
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

    public void PurchaseIAP() {
        IAPHandler.OnPurchaseFinished += HandleOnPurchaseFinished;
        // The product ID is the IAP prefix followed by the lowercased puzzle type name, so a type
        // named Reef gives the prefix plus reef.
        IAPHandler.MakePurchase(IAPHandler.productIDPrefix + puzzleStatsNode.puzzleType.ToString().ToLower());
        
        Debug.Log("Prompting purchase of: " + IAPHandler.productIDPrefix + puzzleStatsNode.puzzleType.ToString().ToLower());
    }

    void HandleOnPurchaseFinished(bool wasSuccessful, string productID) {
        // Only a successful result unlocks the product; a failure changes nothing here.
        if (wasSuccessful)
            mainController.contentManager.UnlockProduct(puzzleStatsNode.puzzleIndex);
    }

    public void RestoreIAP() {
        IAPHandler.OnRestoreFinished += HandleOnRestoreFinished;
        IAPHandler.RestorePurchase(IAPHandler.productIDPrefix + puzzleStatsNode.puzzleType.ToString().ToLower());
    }

    void HandleOnRestoreFinished(bool wasSuccessful, string productID) {
        if (wasSuccessful)
            mainController.contentManager.UnlockProduct(puzzleStatsNode.puzzleIndex);
    }

    /// <summary>
    /// Fills the success screen with the puzzle's translated title, the build and explore prompts
    /// and its thumbnail, then marks the puzzle type as new.
    /// </summary>
    public void ConfirmSuccessfulPurchaseRestore() {
        Screen_IAP.SetActive(false);
        Screen_CodeRedemption.SetActive(false);
        Screen_UnlockSuccess.SetActive(true);

        label_UnlockSuccess.text = LanguageAssets.GetText(puzzleStatsNode.puzzleInternalName + "Title");
        // The bracketed hex and [-] pairs are NGUI colour tags around each heading, and the [x]
        // placeholder in the IAP_20 text is replaced with the puzzle title.
        label_UnlockSuccessBuild.text = "[27b450]" + LanguageAssets.GetText("IAP_19") + "[-]\n" + LanguageAssets.GetText("IAP_20").Replace("[x]", LanguageAssets.GetText(puzzleStatsNode.puzzleInternalName + "Title"));
        label_UnlockSuccessExplore.text = "[2181af]" + LanguageAssets.GetText("IAP_18") + "\n[-]" + LanguageAssets.GetText(puzzleStatsNode.puzzleInternalName + "Title");
        textureThumbnail_UnlockSuccess.mainTexture = puzzleStatsNode.puzzleThumbnail;

        newNodeController.SetPuzzleTypeNew(puzzleStatsNode.puzzleType);
    }

    public void ConfirmSuccessfulUnlock() {
        gameObject.SetActive(false);
        mainController.screen_MainMenu.SetActive(true);
    }

    /// <summary>
    /// Enters build mode with the selection menu closed and only the unlocked puzzle's option
    /// shown, then hides this screen.
    /// </summary>
    public void BuildUnlockedPuzzle() {
        mainController.EnterBuildMode();

        buildPuzzleSelectionMenu.SetActive(false);

        for (int i = 0; i < buildPuzzleSelections.Length; i++) {
            buildPuzzleSelections[i].SetActive(i == puzzleStatsNode.puzzleIndex);
        }

        gameObject.SetActive(false);
    }

    public void PlayWithUnlockedPuzzle() {
        mainController.EnterPlayMode();
        gameObject.SetActive(false);
    }

}
