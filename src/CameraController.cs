/*
 * Keeps a shared list of the tracker objects that are currently registered and reacts when that
 * list fills or empties. AddTracker and RemoveTracker change the list through the Instance set in
 * Awake. On the first add they call TrackersFound, and on a removal at count one they call
 * TrackersLost; both reset the doll only while UIController is in Play state. Each frame, while
 * the list is empty and both menus are hidden, the AR camera is held at the pose recorded in
 * Start.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CameraController : MonoBehaviour
{
    public GameObject tutorialMenu;

    /// <summary>
    /// Static, so it outlives and is shared by every CameraController; Awake creates it only if
    /// still null, keeping entries already added.
    /// </summary>
    public static List<GameObject> knownTrackers;
    public static CameraController Instance;

    public PlayController playController;
    public GameObject arCamera;
    public Vector3 startPosition;
    public Quaternion startRotation;
    public GameObject mainMenu;

    // Create a static list to maintain the trackers
    void Awake()
    {
        // Guard in case we need to do anything else besides instantiating the list
        if (knownTrackers == null)
        {
            knownTrackers = new List<GameObject>();
        }
        // AddTracker and RemoveTracker dereference Instance, so they require this Awake to have
        // run first.
        Instance = this;

    }

    void Start()
    {
        startPosition = arCamera.transform.position;
        startRotation = arCamera.transform.rotation;
    }

    void Update()
    {
        // The camera is held at its start pose every frame while no tracker is registered and no
        // menu is open. In that case the warning shows only in Play state; in any other case it is
        // hidden.
        if (knownTrackers.Count == 0 && !mainMenu.activeSelf && !tutorialMenu.activeSelf)
        {
            arCamera.transform.position = startPosition;
            arCamera.transform.rotation = startRotation;

            if (UIController.instance.cState == UIController.GameState.Play)
            {
                if (!NoTrackerWarning.activeSelf)
                {
                    NoTrackerWarning.SetActive(true);
                }
            }
            else
            {
                if (NoTrackerWarning.activeSelf)
                {
                    NoTrackerWarning.SetActive(false);
                }
            }

        }
        else
        {
            if (NoTrackerWarning.activeSelf)
            {
                NoTrackerWarning.SetActive(false);
            }
        }

    }

    public void TrackersFound()
    {
        if (UIController.instance.cState == UIController.GameState.Play)
        {
            playController.ResetDoll();
        }
    }

    public void TrackersLost()
    {
        if (UIController.instance.cState == UIController.GameState.Play)
        {
            playController.ResetDoll();
        }
    }

    public static void AddTracker(GameObject go)
    {
        if (knownTrackers == null)
        {
            knownTrackers = new List<GameObject>();
        }

        // Checked before the add, so a count of 0 means this call makes the list non-empty. It
        // fires even when go is passed again later, because the duplicate check comes after.
        if (knownTrackers.Count == 0)
        {
            Instance.TrackersFound();
        }

        if (!knownTrackers.Contains(go))
        {
            knownTrackers.Add(go);
        }
    }

    public static void RemoveTracker(GameObject go)
    {
        if (knownTrackers == null)
        {
            knownTrackers = new List<GameObject>();
        }

        // Checked before Remove, while the count is still 1.
        if (knownTrackers.Count == 1)
        {
            Instance.TrackersLost();
        }

        knownTrackers.Remove(go);
    }

    public GameObject NoTrackerWarning;
}
