using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// One instance per scene, reached through the static field i. MakePurchase and RestorePurchase
/// dereference i, so this component must have run Awake before either is called. A request moves
/// through coroutines and Prime31 billing events, with workingPurchaseID and isRestoringPurchase
/// carrying it between them.
/// </summary>
public class IAPHandler : MonoBehaviour
{
    /// <summary>
    /// Filled in Awake from PlayerPrefs and later from store purchases; nothing in this class
    /// removes an ID once it is added.
    /// </summary>
    public static List<string> unlockedProducts; //all products in this list are permanently unlocked by the user

    private static Dictionary<string,string> priceByProductID; //a mapping of product IDs to their prices (string)

    #region Public GameObject references

    public GameObject mLocalMenu; //container object that holds the other alert objects

    public GameObject alertProcessing; //alert object that tells the user we are processing their purchase/restore request
    public GameObject alertCheckingPurchase; //alert object that tells the user we are checking their purchase history
    public GameObject alertCannotPurchase; //alert object that tells the user they cannot purchase items (internet connection needed)
    public GameObject alertPurchaseFail; //alert object that tells the user their purchase attempt failed (or an error occured)
    public GameObject alertPurchaseCancelled; //alert object that tells the user the purchase was cancelled by them.
    public GameObject alertPurchaseSuccessful; //alert object that tells the user their purchase was successful
    public GameObject alertPurchaseRestored; //alert object that tells the user their purchase was successfully restored
    public GameObject alertRestoreFailed; //alert object that tells the user their restore attempt failed (or an error occured)
    public GameObject alertPurchaseNotFound; //alert object that tells the user their purchase history did not contain the item
    public GameObject alertStoreListFail; //alert object that is never used.

    #endregion

    /// <summary>
    /// Static, set only by RestorePurchase and cleared by the two restore buttons; the inventory
    /// handler reads it to choose between reporting a restore and going on to buy.
    /// </summary>
    private static bool isRestoringPurchase = false; //we can use this bool to know if we're restoring purchases, or if we're making purchases

    #region Public static (strings) references to product IDS
    // we can't make these public because all public variables show up and we want them to be variables only accessible by the in app products script

    //we can keep these static versions, because they're easy to access as compared to using the public variables (we don't have to pass an object reference)

    
    static string[] productIDS = 
    {
        "com.telranix.interactivepuzzles.Anatomy",      //0
        "com.telranix.interactivepuzzles.PeriodicTable",    //1
        "com.telranix.interactivepuzzles.Solar_Chart",      //2
        "com.telranix.interactivepuzzles.Construction",     //3
        "com.telranix.interactivepuzzles.Dress_Design",     //4
        "com.telranix.interactivepuzzles.Insects",        //5
        "com.telranix.interactivepuzzles.Dinosaur",       //6
        "com.telranix.interactivepuzzles.Sea_Life",       //7
        "com.telranix.interactivepuzzles.Safari",       //8
        "com.telranix.interactivepuzzles.Basketball",     //9
        "com.telranix.interactivepuzzles.Football",       //10
        "com.telranix.interactivepuzzles.Soccer",       //11
        "com.telranix.interactivepuzzles.USA",        //12
        "com.telranix.interactivepuzzles.Picnic",       //13
        "com.telranix.interactivepuzzles.ALL"         //14
    };

    /// <summary>
    /// Every entry in productIDS starts with this prefix, e.g. prefix + "Safari" is entry 8.
    /// </summary>
    public static string productIDPrefix = "com.telranix.interactivepuzzles.";

    /// <summary>
    /// The UNLOCK_ properties read fixed indexes of this array, and the whole array goes to
    /// queryInventory, so reordering or inserting entries changes which ID each property returns.
    /// </summary>
    public static string[] productIDs
    {
        get
        {
            return productIDS;
        }
    }

    public static string UNLOCK_ANATOMY { //the product ID defined in "productIDS" above

        get
        {
            return productIDs[0];
        }
    }

    public static string UNLOCK_PERIODIC
    {

        get
        {
            return productIDs[1];
        }
    }

    public static string UNLOCK_SOLAR
    {

        get
        {
            return productIDs[2];
        }
    }

    public static string UNLOCK_CONSTRUCTION
    {

        get
        {
            return productIDs[3];
        }
    }

    /// <summary>
    /// Returns index 4, the Dress_Design ID.
    /// </summary>
    public static string UNLOCK_PRINCESS
    {

        get
        {
            return productIDs[4];
        }
    }

    public static string UNLOCK_INSECTS
    {

        get
        {
            return productIDs[5];
        }
    }

    public static string UNLOCK_DINOSAURS
    {

        get
        {
            return productIDs[6];
        }
    }

    public static string UNLOCK_SEALIFE
    {

        get
        {
            return productIDs[7];
        }

    }

    public static string UNLOCK_SAFARI
    {

        get
        {
            return productIDs[8];
        }
    }

    public static string UNLOCK_BASKETBALL
    {

        get
        {
            return productIDs[9];
        }
    }

    public static string UNLOCK_FOOTBALL
    {

        get
        {
            return productIDs[10];
        }

    }

    public static string UNLOCK_SOCCER
    {

        get
        {
            return productIDs[11];
        }
    }

    public static string UNLOCK_USA
    {

        get
        {
            return productIDs[12];
        }
    }

    public static string UNLOCK_PICNIC
    {

        get
        {
            return productIDs[13];
        }
    }

    public static string FULL_MODE_UNLOCK
    {

        get
        {
            return productIDs[14];
        }

    }

    #endregion

    #region Public static (Bool) methods return purchase status

    /// <summary>
    /// Returns false, rather than throwing, before Awake has built the list.
    /// </summary>
    public static bool IsProductUnlocked(string productID) //we should call this function to see if any of the products are unlocked
    {
        if (unlockedProducts == null)
            return false;
        return unlockedProducts.Contains(productID);
    }

    /// <summary>
    /// If this puzzle id is in the unlocked products list, it means that this puzzle was purchased and therefore should be unlocked.
    /// </summary>
    /// <param name="_puzzleID"></param>
    /// <returns>Whether or not the given is id within the list of unlocked ids.</returns>
    public static bool PuzzlePurchased(string _puzzleID)
    {
        // Has no null check, so Awake must have built unlockedProducts first.
        return unlockedProducts.Contains(_puzzleID);
    }

    #endregion

    #region Public static method to retrieve a price

    /// <summary>
    /// Null until an inventory query has succeeded, and for any ID the store did not list;
    /// otherwise the price text as the store returned it.
    /// </summary>
    public static string GetFormattedPrice(string productID) //we should call this function to see the prices for any of the products
    {
        if (priceByProductID == null)
            return null;
        if (priceByProductID.ContainsKey(productID))
            return priceByProductID[productID];
        return null;
    }

    #endregion

    #region Public delegate type declarations

    public delegate void PurchaseFinished(bool wasSuccessful, string productID);

    /// <summary>
    /// Static, so subscribers from every object share it; ButtonOtherBad drops all of them at once.
    /// </summary>
    public static event PurchaseFinished OnPurchaseFinished;

    #endregion

    #region Public delegate type declarations

    public delegate void RestoreFinished(bool wasSuccessful, string productID);

    public static event RestoreFinished OnRestoreFinished;

    #endregion

    #region Static and static public IAPHandler (the object related to this script) instance declarations
    //make now references for singleton creation

    public static IAPHandler i; //instance of IAPHandler

    #endregion

    private bool canMakeRequests; //set once the store reports that billing is supported
    private string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY"; //the public licence key of the app at the store
    private string workingPurchaseID = string.Empty; //the product ID of the purchase or restore in progress

    #region Unity callbacks (Start, Awake, Update, etc...)

    void Awake()
    {
        i = this; //bind singelton object reference to the IAPHandler
        // mLocalMenu must be assigned in the inspector; the alerts inside it stay hidden because
        // the container starts off.
        mLocalMenu.SetActive(false); //disable menus (note: doing this in the editor will still have these menus active, but they won't be active while testing, build and playing).

        string savedUnlocks = PlayerPrefs.GetString("savedUnlocks", string.Empty); //the string will be empty unless we've set this value in the PlayerPrefs

        // The saved form puts a comma after each ID, e.g. "A,B," splits to "A", "B" and "". An
        // empty stored value splits to a single "".
        string[] devicePlayerPrefStrings = savedUnlocks.Split(',');  //split the saved unlocks into product IDs

        //load the saved product IDs into the list of unlocked products
        unlockedProducts = new List<string>();
        unlockedProducts.AddRange(devicePlayerPrefStrings);

        // Drops those empty pieces, so a fresh install starts with an empty list.
        unlockedProducts.RemoveAll(obj => obj.Length == 0);

        StringBuilder log = new StringBuilder("unlocked categories: ");
        if (unlockedProducts.Count > 0)
            foreach (string pref in unlockedProducts)
            {
                log.Append('\n');
                log.Append(pref);
            }
    
        Debug.Log(log);
    }

    /// <summary>
    /// Leaves no alert or blocking container showing if this object is disabled in the middle of a
    /// request.
    /// </summary>
    void OnDisable()
    {
        if (mLocalMenu.activeSelf)
            mLocalMenu.SetActive(false);
        HideAlertMenus();
    }

    /// <summary>
    /// The Prime31 manager events are static, so the handlers must be removed here or this
    /// destroyed instance stays subscribed.
    /// </summary>
    void OnDestroy()
    {
        RemoveListeners();
    }

    #endregion

    #region Public method to unlock functionality on this device

    /// <summary>
    /// Duplicates are ignored, so a repeated unlock neither grows the list nor rewrites the saved
    /// value.
    /// </summary>
    public void UnlockProduct(string productID) //this function will set the product status to "unlocked"
    {
        if (unlockedProducts == null)
            unlockedProducts = new List<string>();
        //if the unlockedProducts list already contains this object, don't add it again
        if (unlockedProducts.Contains(productID))
            return;

        unlockedProducts.Add(productID); //if we make it to this point, this is a new unlock (a new purchase), add it to the list of purchases

        //save the unlocked products in the PlayerPrefs so they stay unlocked on this device

        StringBuilder watchPrefs = new StringBuilder();
        // Rewrites the whole list each time, in the trailing-comma form that Awake reads back.
        foreach (string prefString in unlockedProducts)
        {
            watchPrefs.Append(prefString);
            watchPrefs.Append(",");
        }
        PlayerPrefs.SetString("savedUnlocks", watchPrefs.ToString());
    }

    #endregion

    #region Private methods to hide alert menus

    /// <summary>
    /// Needs all ten alert references assigned; mLocalMenu is left as it is.
    /// </summary>
    private void HideAlertMenus()
    {
        if (alertProcessing.activeSelf)
            alertProcessing.SetActive(false); //if this object is active, disable it
        if (alertCheckingPurchase.activeSelf) //hide the next item
            alertCheckingPurchase.SetActive(false);
        if (alertPurchaseFail.activeSelf)
            alertPurchaseFail.SetActive(false);
        if (alertPurchaseCancelled.activeSelf)
            alertPurchaseCancelled.SetActive(false);
        if (alertPurchaseSuccessful.activeSelf)
            alertPurchaseSuccessful.SetActive(false);
        if (alertPurchaseRestored.activeSelf)
            alertPurchaseRestored.SetActive(false);
        if (alertRestoreFailed.activeSelf)
            alertRestoreFailed.SetActive(false);
        if (alertPurchaseNotFound.activeSelf)
            alertPurchaseNotFound.SetActive(false);
        if (alertCannotPurchase.activeSelf)
            alertCannotPurchase.SetActive(false);
        if (alertStoreListFail.activeSelf)
            alertStoreListFail.SetActive(false);
    }

    #endregion

    #region Public static methods to make and restore purchases (called by other scripts)

    /// <summary>
    /// Records the ID so the inventory handler knows which product is pending if the purchase has
    /// to wait for init.
    /// </summary>
    public static void MakePurchase(string productID) //call this to purchase something.
    {
        
        i.HideAlertMenus(); //if the active alert dialog is active, this will hide it
        i.mLocalMenu.SetActive(true); //show the main menu (this is the container object that disables raycasting by enabling a mask
        i.workingPurchaseID = productID; //persist the productID in the class instance
        i.StartCoroutine(i.MakePurchaseCo(productID)); //start a coroutine to handle running the purchase processes
    }

    /// <summary>
    /// The flag set here sends the later inventory result to the restored or not-found alert
    /// instead of to a purchase.
    /// </summary>
    public static void RestorePurchase(string productID) //call this to restore a purchase from Google Play
    {
        i.HideAlertMenus(); //if the active alert dialog is active, this will hide it
        i.mLocalMenu.SetActive(true); //show the main menu (this is the container object that disables raycasting by enabling a mask
        i.workingPurchaseID = productID; //persist the productID in the class instance
        isRestoringPurchase = true;
        i.StartCoroutine(i.RestorePurchaseCo(productID)); //start a coroutine to handle running the purchase processes
    }
    #endregion

    #region Button Actions (public methods so that we can wire the alert buttons by a button reference in the inspector)

    /// <summary>
    /// Raises both OnPurchaseFinished and OnRestoreFinished with success, so it serves either kind
    /// of alert.
    /// </summary>
    public void ButtonPurchaseGood() //connect me from the receipt checker alert menus (restore and purchase) {executes delegate methods from the caller (subscriber) to delegates in this script}
    {
        if (OnPurchaseFinished != null)
            OnPurchaseFinished(true, workingPurchaseID); //call the delegate notify (delegates in this script notify subscribers) that a purchase was finished successfully
        if (OnRestoreFinished != null)
            OnRestoreFinished(true, workingPurchaseID); //call the delegate notify (delegates in this script notify subscribers) that a purchase was finished successfully
        workingPurchaseID = string.Empty; //clear the current active purchase ID
        mLocalMenu.SetActive(false); //hide the main menu (this is the container object that disables raycasting by enabling a mask
        HideAlertMenus(); //disable alert menus (if any are still enabled)
    }

    public void ButtonPurchaseBad() //connect me from the receipt checker alert menus (restore and purchase)
    {
        if (OnPurchaseFinished != null)
            OnPurchaseFinished(false, workingPurchaseID); //call the delegate notify (delegates in this script notify subscribers) that a purchase failed
        workingPurchaseID = string.Empty;
        mLocalMenu.SetActive(false);
        HideAlertMenus();
    }

    public void ButtonRestoreGood() //connect me from the receipt checker alert menus (restore and purchase)
    {
        if (OnRestoreFinished != null)
            OnRestoreFinished(true, workingPurchaseID); //call the delegate notify (delegates in this script notify subscribers) that a purchase was restored successfully
        isRestoringPurchase = false;
        workingPurchaseID = string.Empty;  //clear the current active purchase ID
        mLocalMenu.SetActive(false); //hide the main menu (this is the container object that disables raycasting by enabling a mask
        HideAlertMenus();  //disable alert menus (if any are still enabled)
    }

    public void ButtonRestoreBad() //connect me from the receipt checker alert menus (restore and purchase)
    {
        if (OnRestoreFinished != null)
            OnRestoreFinished(false, workingPurchaseID); //call the delegate notify (delegates in this script notify subscribers) that a purchase restore failed
        isRestoringPurchase = false;
        workingPurchaseID = string.Empty;
        mLocalMenu.SetActive(false);
        HideAlertMenus();
    }

    /// <summary>
    /// Nulls both static events, which drops every subscriber, not only the current caller.
    /// Subscribers must register again before the next request.
    /// </summary>
    public void ButtonOtherBad() //connect me from the generic 'good' close buttons in the error menus
    {
        OnPurchaseFinished = null; //remove all event methods subscribed to PurchaseFinished delegate method
        OnRestoreFinished = null; //remove all event methods subscribed to  RestoreFinished delegate method
        workingPurchaseID = string.Empty;
        mLocalMenu.SetActive(false);
        HideAlertMenus();
    }

    #endregion

    #region Start (setup event handlers) + Event Handler Methods (GooglePlay event handlers/listeners)

    /// <summary>
    /// Listeners are attached before init, so no result of init is raised before its handler
    /// exists.
    /// </summary>
    void Start()
    {
        SetupListeners(); //setup GooglePlay IAP event listeners
        Prime31.GoogleIAB.init(key); //init the Google IAB object with the public key (the results are reported back through the GoogleIABManager events)
    }

    /// <summary>
    /// Runs after every successful init, including the retries from the coroutines, and always
    /// follows with an inventory query. That query is what completes a pending purchase or restore.
    /// </summary>
    void HandleGoogleIABManager_billingSupportedEvent()
    {

        alertProcessing.SetActive(false);
        alertCheckingPurchase.SetActive(true);
        canMakeRequests = true;

        Prime31.GoogleIAB.queryInventory(productIDS);
    }

    void HandleGoogleIABManager_billingNotSupportedEvent(string response)
    {
        alertCheckingPurchase.SetActive(false);
        alertCannotPurchase.SetActive(true);
        Debug.Log("IAB not supported - " + response);
    }

    /// <summary>
    /// Rebuilds the price map and reapplies owned products on every query: at startup, for restores
    /// and for retried purchases.
    /// </summary>
    void HandleGoogleIABManager_queryInventorySucceededEvent(List<Prime31.GooglePurchase> purchases, List<Prime31.GoogleSkuInfo> skus)
    {
        alertCheckingPurchase.SetActive(false);;
        Debug.Log("Query Succeed");


        priceByProductID = new Dictionary<string, string>();
        foreach (Prime31.GoogleSkuInfo skuInfo in skus)
        {
            // Dictionary.Add throws if the store lists the same product ID twice.
            priceByProductID.Add(skuInfo.productId, skuInfo.price);
        }

        // Inside this loop, i is the local index, not the static singleton field.
        for (int i = 0; i < purchases.Count; i++)
        {
            Prime31.GooglePurchase purchase = purchases[i];
            Debug.Log("PURCHASE STATUS:\n" + purchase);
            switch (purchase.purchaseState)
            {
                case Prime31.GooglePurchase.GooglePurchaseState.Purchased:
                    UnlockProduct(purchase.productId);
                    break;
                // Canceled and refunded entries leave any existing local unlock in place.
                case Prime31.GooglePurchase.GooglePurchaseState.Canceled:
                    break;
                case Prime31.GooglePurchase.GooglePurchaseState.Refunded:
                    break;
                default:
                    break;
            }
        }
        // An empty workingPurchaseID means no request is pending, as at startup, so only unlocks
        // and prices are updated.
        if (workingPurchaseID != string.Empty) //either we are processing a purchase or recieving a user input error
        {
            if (isRestoringPurchase)
            {
                if (IsProductUnlocked(workingPurchaseID)) //if the product exists
                    alertPurchaseRestored.SetActive(true); //show restore menu only if it matches the active product id
                else //if the product was not found in the purchase history
                    alertPurchaseNotFound.SetActive(true);
            }
            else
            {
                // Reached when a purchase had to wait for billing: the coroutine re-inited instead
                // of buying, and the purchase is placed here once inventory arrives.
                Prime31.GoogleIAB.purchaseProduct(workingPurchaseID);
            }
        }
    }

    /// <summary>
    /// Shows the restore-failed alert whether the pending request was a restore or a purchase.
    /// </summary>
    void HandleGoogleIABManager_queryInventoryFailedEvent(string error)
    {
        Debug.Log("Query Error:\n" + error);
        alertCheckingPurchase.SetActive(false); //we totally didn't need to set this as active in the first place (better here, than before the attempt)
        alertRestoreFailed.SetActive(true);
    }

    void HandleGoogleIABManager_purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        Debug.Log("Purchase complete, awaiting verification");
    }

    void HandleGoogleIABManager_purchaseSucceededEvent(Prime31.GooglePurchase purchase)
    {
        alertProcessing.SetActive(false);
        alertPurchaseSuccessful.SetActive(true);
        UnlockProduct(purchase.productId);
    }

    /// <summary>
    /// Cases are picked by matching substrings of the error text, e.g. text containing "1005" shows
    /// the cancelled alert.
    /// </summary>
    void HandleGoogleIABManager_purchaseFailedEvent(string error, int response)
    {
        alertProcessing.SetActive(false);
        if (error.Contains("1005"))
        {
            alertPurchaseCancelled.SetActive(true);
            Debug.Log("Purchase Fail Error 1005?:\n" + error);
        }
        else if (error.Contains("response: 7"))  //response 7: The user already owns this item.
        {
            alertPurchaseSuccessful.SetActive(true);
            Debug.Log("Forcing Success: Purchase Exists:\n" + error);
        }
        else
        {
            Debug.Log("Purchase Fail Error:\n" + error);
            alertPurchaseFail.SetActive(true);
        }
    }

    #endregion

    #region Setup + remove GooglePlay listeners and event handlers (we enable and disable by calling the setup)

    /// <summary>
    /// Every handler added here must be removed in RemoveListeners with the same method.
    /// </summary>
    void SetupListeners()
    {
        // Listen to all billing events
        Prime31.GoogleIABManager.billingSupportedEvent += HandleGoogleIABManager_billingSupportedEvent;
        Prime31.GoogleIABManager.billingNotSupportedEvent += HandleGoogleIABManager_billingNotSupportedEvent;
        Prime31.GoogleIABManager.queryInventorySucceededEvent += HandleGoogleIABManager_queryInventorySucceededEvent; //when the query succeeds, this tells us we were able to get a connection to Googles purchase engine, we are connected to Google Play and the query for all of our available purchases was sucessfully made
        Prime31.GoogleIABManager.queryInventoryFailedEvent += HandleGoogleIABManager_queryInventoryFailedEvent; //when the query fails, this implies a catastrophic failure accessing our list of UnlockedProducts
        Prime31.GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += HandleGoogleIABManager_purchaseCompleteAwaitingVerificationEvent;
        Prime31.GoogleIABManager.purchaseSucceededEvent += HandleGoogleIABManager_purchaseSucceededEvent;
        Prime31.GoogleIABManager.purchaseFailedEvent += HandleGoogleIABManager_purchaseFailedEvent;
    }

    void RemoveListeners()
    {
        // Remove all event handlers
        Prime31.GoogleIABManager.billingSupportedEvent -= HandleGoogleIABManager_billingSupportedEvent;
        Prime31.GoogleIABManager.billingNotSupportedEvent -= HandleGoogleIABManager_billingNotSupportedEvent;
        Prime31.GoogleIABManager.queryInventorySucceededEvent -= HandleGoogleIABManager_queryInventorySucceededEvent;
        Prime31.GoogleIABManager.queryInventoryFailedEvent -= HandleGoogleIABManager_queryInventoryFailedEvent;
        Prime31.GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= HandleGoogleIABManager_purchaseCompleteAwaitingVerificationEvent;
        Prime31.GoogleIABManager.purchaseSucceededEvent -= HandleGoogleIABManager_purchaseSucceededEvent;
        Prime31.GoogleIABManager.purchaseFailedEvent -= HandleGoogleIABManager_purchaseFailedEvent;
    }

    #endregion

    #region Coroutines (generally called to make a purchase and restore a purchase)

    /// <summary>
    /// Checks the network first. Without billing support it re-inits and stops, and the purchase
    /// resumes through billing-supported, then the inventory query, then the inventory handler.
    /// </summary>
    IEnumerator MakePurchaseCo(string productID)
    {

        workingPurchaseID = productID; //save the working productID to tell us which product we are working on


        yield return null; //wait for a frame to let the active windows close before we attempt to open a new one


        // Reachability only tells whether a network route exists, not whether the store answers.
        if (Application.internetReachability == NetworkReachability.NotReachable) //if we don't have an internet connection when we attempt to init the app IAB, don't try and init it
        {
            alertCannotPurchase.SetActive(true);
            yield break; //return nothing
        }

        // canMakeRequests is only ever set true, by the billing-supported handler, and never reset
        // here.
        if (!canMakeRequests) //we have no delegates (no response to the last init button request from the app
        {
            alertProcessing.SetActive(true);
            yield return null; //wait for a frame to close the previous window then open the next window (+2 frames that aren't waited)
            Prime31.GoogleIAB.init(key); //if we can't make purchases, we won't have a reference to a delegate, reinit the app and wait for another delegate to be set (if this is the broken case, we'll have to keep tapping until we get another response (or a good responsoe).
            yield break; //return nothing
        }

        alertProcessing.SetActive(true);
        yield return null; //wait for a frame to close the previous window then open the next window (+2 frames that aren't waited)
        Prime31.GoogleIAB.purchaseProduct(productID); //make a purchase with Google Play, when it succeeds, our delegate method HandleGoogleIABManager_purchaseSucceededEvent(Prime31.GooglePurchase purchase) will be called. Else when the purchase fails, HandleGoogleIABManager_purchaseFailedEvent(string error) will be called.
    }

    /// <summary>
    /// Never calls purchaseProduct. Ownership comes from the inventory query, and the inventory
    /// handler then shows the restored or not-found alert.
    /// </summary>
    IEnumerator RestorePurchaseCo(string productID)
    {

        yield return null; //wait for a frame to let the active windows close before we attempt to open a new one


        if (Application.internetReachability == NetworkReachability.NotReachable) //if we don't have an internet connection when we attempt to init the app IAB, don't try and init it
        {
            alertCannotPurchase.SetActive(true);
            yield break; //return nothing
        }

        if (!canMakeRequests) //we have no delegates (no response to the last init button request from the app
        {
            alertProcessing.SetActive(true);
            yield return null; //wait for a frame to close the previous window then open the next window (+2 frames that aren't waited)
            Prime31.GoogleIAB.init(key); //if we can't make purchases, we won't have a reference to a delegate, reinit the app and wait for another delegate to be set (if this is the broken case, we'll have to keep tapping until we get another response (or a good responsoe).
            yield break; //return nothing
        }

        alertCheckingPurchase.SetActive(true);
        yield return null;
        Prime31.GoogleIAB.queryInventory(productIDS); //the result is handled by the query succeeded/failed event handlers

    }

    #endregion

}
