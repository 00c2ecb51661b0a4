/*
 * Tracks which of fourteen puzzle products, indexed 0 to 13, are unlocked. It loads the flags from
 * PlayerPrefs in Awake and exposes itself through a static instance. Unlocking stores a
 * "<Name>_IsUnlocked" key, updates the in-memory table and refreshes each listed button's lock;
 * overrideUnlocked reports every product unlocked. The index-to-name pairs in Awake,
 * PuzzleNameByIndex and UnlockProduct must stay in step, since they share the same keys.
 */
using System.Collections.Generic;
using UnityEngine;
public class ContentManager : MonoBehaviour
{
    /// <summary>
    /// Filled in Awake with keys 0 to 13.
    /// </summary>
    Dictionary<int, bool> productUnlocked = new Dictionary<int, bool>();
    public static ContentManager i;

    public bool overrideUnlocked = false;

    public DigitalPuzzleButton[] lockedButtons;

    /// <summary>
    /// Without the override, an index outside 0 to 13 throws from the dictionary lookup, as does
    /// any call before Awake.
    /// </summary>
    public bool isProductUnlocked(int _index)
    {
        if(overrideUnlocked)
        {
            return true;
        }
        else
        {
            return productUnlocked[_index];
        }
    }

    private void Awake()
    {
        // A stored 1 means unlocked; a missing key reads as 0 and so as locked.
        productUnlocked.Add(0, (PlayerPrefs.GetInt("Anatomy_IsUnlocked", 0) == 1 ? true : false)); //We got the Anatomy DLC.
        productUnlocked.Add(1, (PlayerPrefs.GetInt("Periodic_IsUnlocked", 0) == 1 ? true : false)); //We got the Periodic Table DLC.
        productUnlocked.Add(2, (PlayerPrefs.GetInt("Solar_IsUnlocked", 0) == 1 ? true : false)); //We got the Solar System DLC.
        productUnlocked.Add(3, (PlayerPrefs.GetInt("Construction_IsUnlocked", 0) == 1 ? true : false)); //We got the Construction DLC.
        productUnlocked.Add(4, (PlayerPrefs.GetInt("Princess_IsUnlocked", 0) == 1 ? true : false)); //We got the Princess' DLC.
		// Index 5 is always unlocked and reads no preference.
		productUnlocked.Add(5, true); //We got the Insects for Free.
        productUnlocked.Add(6, (PlayerPrefs.GetInt("Dinosaurs_IsUnlocked", 0) == 1 ? true : false)); //We got the Dinosaurs DLC.
        productUnlocked.Add(7, (PlayerPrefs.GetInt("SeaLife_IsUnlocked", 0) == 1 ? true : false)); //We got the SeaLife DLC.
        productUnlocked.Add(8, (PlayerPrefs.GetInt("Safari_IsUnlocked", 0) == 1 ? true : false)); //We got the Safari DLC.
        productUnlocked.Add(9, (PlayerPrefs.GetInt("Basketball_IsUnlocked", 0) == 1 ? true : false)); //We got the Basketball DLC.
        productUnlocked.Add(10, (PlayerPrefs.GetInt("Football_IsUnlocked", 0) == 1 ? true : false)); //We got the Football DLC.
        productUnlocked.Add(11, (PlayerPrefs.GetInt("Soccer_IsUnlocked", 0) == 1 ? true : false)); //We got the Soccer DLC.
        productUnlocked.Add(12, (PlayerPrefs.GetInt("USA_IsUnlocked", 0) == 1 ? true : false)); //We got the USA DLC.
        productUnlocked.Add(13, (PlayerPrefs.GetInt("Picnic_IsUnlocked", 0) == 1 ? true : false)); //We got the Picnic DLC.

        // Published only after the table is complete.
        i = this;
    }
    
    /// <summary>
    /// Runs after every Awake in the scene, so the buttons have already found their lock children.
    /// </summary>
    void Start()
    {
		UpdateAllLocks();
    }
	
	public void UpdateAllLocks()
    {
        foreach(var button in lockedButtons)
        {
            button.UpdateLock();
        }
    }

    /// <summary>
    /// Unknown indices throw instead of returning a name.
    /// </summary>
    public static string PuzzleNameByIndex(int _index)
    {
        switch(_index)
        {
            case 0:
                return "Anatomy";
            case 1:
                return "Periodic";
            case 2:
                return "Solar";
            case 3:
                return "Construction";
            case 4:
                return "Princess";
            case 5:
                return "Insects";
            case 6:
                return "Dinosaurs";
            case 7:
                return "SeaLife";
            case 8:
                return "Safari";
            case 9:
                return "Basketball";
            case 10:
                return "Football";
            case 11:
                return "Soccer";
            case 12:
                return "USA";
            case 13:
                return "Picnic";
            default:
                throw new System.Exception("invalid index");
        }
    }

    /// <summary>
    /// Repeats the PuzzleNameByIndex mapping. For an index outside 0 to 13, s stays empty and the
    /// indexer below adds a new dictionary entry.
    /// </summary>
    public void UnlockProduct(int _index)
    {
        string s = string.Empty;
        switch(_index)
        {
            case 0:
                s = "Anatomy";
                break;
            case 1:
                s = "Periodic";
                break;
            case 2:
                s = "Solar";
                break;
            case 3:
                s = "Construction";
                break;
            case 4:
                s = "Princess";
                break;
            case 5:
                s = "Insects";
                break;
            case 6:
                s = "Dinosaurs";
                break;
            case 7:
                s = "SeaLife";
                break;
            case 8:
                s = "Safari";
                break;
            case 9:
                s = "Basketball";
                break;
            case 10:
                s = "Football";
                break;
            case 11:
                s = "Soccer";
                break;
            case 12:
                s = "USA";
                break;
            case 13:
                s = "Picnic";
                break;
        }
        PlayerPrefs.SetInt(s + "_IsUnlocked", 1);
        // Writes the preference to disk at once rather than waiting for a later save.
        PlayerPrefs.Save();
        productUnlocked[_index] = true;
        // Refreshes every listed button so the lock icons reflect the new state.
        UpdateAllLocks();
    }
}
