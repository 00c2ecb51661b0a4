/*
 * Grants device authorization by writing "isAuthorizedDevice" = 1 to PlayerPrefs and destroying
 * this object. This happens when a typed code matches a line of the key list, or when a purchase
 * or restore of the full-mode unlock succeeds. OnEnable also does the same as soon as the object
 * is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class AuthCheck : MonoBehaviour
{
    public UIInput codeEntry;
    HashSet<string> internationalKeys;
    public TextAsset internationalKeysSource;

    private void Awake()
    {
        internationalKeys = new HashSet<string>();
        if(internationalKeysSource != null)
        {
            // One key per line; empty lines are dropped, and duplicates collapse in the set.
            var keys = internationalKeysSource.text.Split(new string[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            for(int i = 0; i < keys.Length; ++i)
            {
                internationalKeys.Add(keys[i]);
            }
        }
    }

    public void OnCodeSubmit()
    {
        string s = codeEntry.text;
        // Normalizes the entry to upper case and strips "|" characters, e.g. "ab|c" becomes "ABC".
        s = s.ToUpper().Replace("|", string.Empty);

        // The label is set to "Invalid" before the lookup; on a match the object is destroyed
        // anyway.
        codeEntry.label.text = "Invalid";

        if (internationalKeys.Contains(s))
        {
            PlayerPrefs.SetInt("isAuthorizedDevice", 1);
            Destroy(gameObject);
        }
    }

    private void OnEnable()
    {
        PlayerPrefs.SetInt("isAuthorizedDevice", 1);
        Destroy(gameObject);
    }

    public void PurchaseKey()
    {
        // Subscribes before starting the purchase so the result is not missed.
        IAPHandler.OnPurchaseFinished += HandleOnPurchaseFinished;
        IAPHandler.MakePurchase(IAPHandler.FULL_MODE_UNLOCK);
    }
    public void RestoreKey()
    {
        IAPHandler.OnRestoreFinished += HandleOnPurchaseFinished;
        IAPHandler.RestorePurchase(IAPHandler.FULL_MODE_UNLOCK);
    }
    private void HandleOnPurchaseFinished(bool wasSuccessful, string productID)
    {
        Debug.Log(wasSuccessful + " : " + productID);
        // Unsubscribes from both events, so a single result ends whichever flow was started.
        IAPHandler.OnPurchaseFinished -= HandleOnPurchaseFinished;
        IAPHandler.OnRestoreFinished -= HandleOnPurchaseFinished;
        // Both success and the matching product id are needed.
        if (wasSuccessful && productID == IAPHandler.FULL_MODE_UNLOCK)
        {
            PlayerPrefs.SetInt("isAuthorizedDevice", 1);
            Destroy(gameObject);
        }
    }
}
