/*
 * Static service that checks and redeems puzzle codes over HTTP and reports results through two
 * events. When nobody has subscribed, the events fall back to logging handlers. Each call is
 * refused while its own request is in flight and fails at once when offline. Otherwise it creates
 * a temporary GameObject hosting a CodeRedeemHelper to run a coroutine, which parses the JSON
 * reply, raises the event, resets state and destroys the host. The redeem request sends the code
 * stored by the last CheckCode together with the current puzzleID, so a check must finish first.
 */
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class CodeRedemption
{
    public enum CheckCodeStatus
    {
        CODE_NOTREADY, //No request has been made.
        CODE_BUSY, //We are currently checking a different code.
        CODE_OK, //Code Can be redeemed.
        CODE_BAD_CONNECTION, //Not connected to internet.
        CODE_BAD_NOMOREUSES, //Uses have been exhausted.
        CODE_BAD_INVALID, //Code is invalid.
        CODE_BAD_TOOSHORT, //Too few characters.
        CODE_BAD_TOOLONG //Too many characters.
    }
    public enum RedeemCodeStatus
    {
        CODE_NOTREADY, //No request has been made.
        CODE_BUSY, //We are currently checking a different code.
        CODE_OK, //Code has been redeemed.
        CODE_BAD_ERROR, //There was an error.
        CODE_BAD_MAXUSES, //Exceeded maximum user number.
        CODE_BAD_NOTCHECKED_OR_OFFLINE //You need to check the code first.
    }

    /// <summary>
    /// Stored by CheckCode and never cleared by the check coroutine; RedeemingCode reads it as the
    /// code to redeem.
    /// </summary>
    static string checkCode = string.Empty;
    static string redeemCode = string.Empty;
    /// <summary>
    /// -1 means no count; it is reset to -1 after each check result is raised.
    /// </summary>
    static int checkCodeUses = -1;
    static Dictionary<string, int[]> codeUses;
    static Hashtable codeParseObjects;
    static string __puzzleID;
    /// <summary>
    /// Compared with the server's "assigned" field in both coroutines and sent as the "assigned"
    /// query when redeeming.
    /// </summary>
    public static string puzzleID
    {
        get
        {
            return __puzzleID;
        }
        set
        {
            Debug.Log("set id : " + value);
            __puzzleID = value;
        }
    }
    
    public static event GetCodeInfo OnCheckCode;
    public static event UseCode OnRedeemCode;
    static CheckCodeStatus checkStatus;
    static RedeemCodeStatus redeemStatus;
    
    public delegate void GetCodeInfo(string code, CheckCodeStatus status, int usesRemain = -1);
    public delegate void UseCode(string code, RedeemCodeStatus status);

    static void CheckCodeResults(string code, CheckCodeStatus status, int usesRemain)
    {
        Debug.Log("Check: " + status + " : " + usesRemain);
    }

    static void RedeemCodeResults(string code, RedeemCodeStatus status)
    {
        Debug.Log("Redeem: " + status);
    }

    /// <summary>
    /// In-flight guards, cleared only at the end of the matching coroutine.
    /// </summary>
    static bool isCheckingCode = false;
    static bool isRedeemingCode = false;
    public static void RedeemCode(string code)
    {
        code = code.ToUpper().Replace("O", "0").Replace("I", "1").Replace("L", "1");
        // Ensures the event has at least the logging handler, so the invocations below never hit a
        // null delegate.
        if (OnRedeemCode == null)
        {
            OnRedeemCode += RedeemCodeResults;
        }

        if (isRedeemingCode)
        {
            OnRedeemCode(code, RedeemCodeStatus.CODE_BUSY);
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            OnRedeemCode(code, RedeemCodeStatus.CODE_BAD_NOTCHECKED_OR_OFFLINE);
            return;
        }
        isRedeemingCode = true;
        // The class is not a MonoBehaviour, so a throwaway host object is needed to run the
        // coroutine.
        GameObject go = new GameObject("Helper");
        var helper = go.AddComponent<CodeRedeemHelper>();
        helper.StartCoroutine(RedeemingCode(go));
    }

    public static void CheckCode(string code)
    {
        if(OnCheckCode == null)
        {
            OnCheckCode += CheckCodeResults;
        }

        if(isCheckingCode)
        {
            OnCheckCode(code, CheckCodeStatus.CODE_BUSY, -1);
            return;
        }

        Debug.Log("Format good");

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            OnCheckCode(code, CheckCodeStatus.CODE_BAD_CONNECTION, -1);
            return;
        }
        isCheckingCode = true;
        checkCode = code;
        GameObject go = new GameObject("Helper");
        var helper = go.AddComponent<CodeRedeemHelper>();
        helper.StartCoroutine(CheckingCode(go));
    }

    static IEnumerator RedeemingCode(GameObject go)
    {
        // The redeemed code comes from the last check, not from RedeemCode's argument.
        redeemCode = checkCode;
        string url = DorviviaAppServices.GetRedeemURL("codes_puzzles", redeemCode) + "?assigned=" + puzzleID;
        Debug.Log(url);
        var www = new WWW(url);
        while (!www.isDone)
        {
            yield return null;
        }

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log(www.text);
        }

        // Any exception while reading the reply becomes CODE_BAD_ERROR.
        try
        {
            var n = JSON.Parse(www.text);
            // Later checks override this. For example, didRedeem true but remainingUses 0 ends as
            // CODE_BAD_MAXUSES. With didRedeem false and no override, the status stays at its
            // reset value CODE_NOTREADY.
            bool didRedeem = n["didRedeem"].AsBool;

            if (didRedeem)
            {
                redeemStatus = RedeemCodeStatus.CODE_OK;
            }

            string assigned = n["code"]["assigned"];
            if (assigned != puzzleID)
            {
                redeemStatus = RedeemCodeStatus.CODE_BAD_MAXUSES;
            }

            int uses = n["code"]["remainingUses"].AsInt;
            if (uses <= 0)
            {
                redeemStatus = RedeemCodeStatus.CODE_BAD_MAXUSES;
            }

        }
        catch (System.Exception)
        {
            redeemStatus = RedeemCodeStatus.CODE_BAD_ERROR;
        }
        // The event is raised before state is reset, so handlers can start a new request only
        // after the busy flag clears below.
        OnRedeemCode(redeemCode, redeemStatus);
        redeemStatus = RedeemCodeStatus.CODE_NOTREADY;
        redeemCode = "code";
        isRedeemingCode = false;
        GameObject.Destroy(go);
    }

    static IEnumerator CheckingCode(GameObject go)
    {
        // Queries the code stored in checkCode; CheckCode does not normalize it.
        string url = "https://appservices.example/find?project=codes_puzzles&code=" + checkCode;
        Debug.Log(url);
        var www = new WWW(url);
        while(!www.isDone)
        {
            yield return null;
        }
        
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log(www.text);
        }

        // Decision table. For an empty assigned value, remainingUses above 0 gives OK, otherwise
        // INVALID. A null value gives INVALID. Another puzzle's id gives NOMOREUSES. This puzzle's
        // id gives OK when uses remain, otherwise NOMOREUSES. Example: assigned "" with 3 uses
        // gives CODE_OK.
        string assigned = string.Empty;
        try
        {
            var n = JSON.Parse(www.text);

            checkCodeUses = n["remainingUses"].AsInt;
            assigned = n["assigned"];
            var assignmentExists = !string.IsNullOrEmpty(assigned);
            // Default when no branch below sets otherwise.
            checkStatus = CheckCodeStatus.CODE_BAD_INVALID;

            // Empty is tested before null; a null value fails this comparison and reaches the next
            // branch.
            if (assigned == string.Empty)
            {
                if (checkCodeUses <= 0)
                {
                    checkStatus = CheckCodeStatus.CODE_BAD_INVALID;
                }
                else
                {
                    checkStatus = CheckCodeStatus.CODE_OK;
                }
            }
            else if (assigned == null)
            {
                checkStatus = CheckCodeStatus.CODE_BAD_INVALID;
            }
            else if (assigned != puzzleID)
            {
                checkStatus = CheckCodeStatus.CODE_BAD_NOMOREUSES;
            }
            else
            {
                if (checkCodeUses <= 0)
                {
                    checkStatus = CheckCodeStatus.CODE_BAD_NOMOREUSES;
                }
                else
                {
                    checkStatus = CheckCodeStatus.CODE_OK;
                }
            }
        }
        catch (System.Exception)
        {
            // An unparsable reply counts as an invalid code.
            checkStatus = CheckCodeStatus.CODE_BAD_INVALID;
        }

        // The remaining-use count goes to handlers before it is reset; checkCode is kept for a
        // later redeem.
        OnCheckCode(checkCode, checkStatus, checkCodeUses);
        checkStatus = CheckCodeStatus.CODE_NOTREADY;
        checkCodeUses = -1;
        GameObject.Destroy(go);
        isCheckingCode = false;
    }
    public enum PuzzleType
    {
        Dinosaur,
        Sea_Life,
        Safari,
        Insects,
        Construction,
        Dress_Design,
        Football,
        Basketball,
        Soccer,
        USA,
        Picnic,
        Solar_Chart,
        Anatomy,
        PeriodicTable
    };
    
    /// <summary>
    /// Matching is exact and case-sensitive; unknown strings fall back to Anatomy.
    /// </summary>
    static PuzzleType StringToPuzzleType(string _puzzleType)
    {
        PuzzleType t = PuzzleType.Anatomy;
        switch (_puzzleType)
        {
            case "Anatomy":
                t = PuzzleType.Anatomy;
                break;
            case "PeriodicTable":
                t = PuzzleType.PeriodicTable;
                break;
            case "Solar_Chart":
                t = PuzzleType.Solar_Chart;
                break;
            case "Construction":
                t = PuzzleType.Construction;
                break;
            case "Dress_Design":
                t = PuzzleType.Dress_Design;
                break;
            case "Insects":
                t = PuzzleType.Insects;
                break;
            case "Dinosaur":
                t = PuzzleType.Dinosaur;
                break;
            case "Sea_Life":
                t = PuzzleType.Sea_Life;
                break;
            case "Safari":
                t = PuzzleType.Safari;
                break;
            case "Basketball":
                t = PuzzleType.Basketball;
                break;
            case "Football":
                t = PuzzleType.Football;
                break;
            case "Soccer":
                t = PuzzleType.Soccer;
                break;
            case "USA":
                t = PuzzleType.USA;
                break;
            case "Picnic":
                t = PuzzleType.Picnic;
                break;
        }
        return t;
    }
}
