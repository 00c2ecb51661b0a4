/*
 * Drives the tap hints. It shows pointer objects that guide the user through four steps (the
 * element view opening, the legend opening, the compound view opening and a graph opening) and
 * marks each step done when the matching menu becomes active. TutMode and ListenForOff run while
 * ShowTapTutorials is true, and WaitForOn runs while it is false; each side switches to the other
 * by calling StopAllCoroutines. Once all four steps are done, the flag is cleared and stored as 0
 * in PlayerPrefs, so OnEnable starts with the hints off on later runs.
 */
using UnityEngine;
using System.Collections;
using tDataStorage;

namespace PeriodicTable
{
    public class LookhereTutorials : MonoBehaviour
    {
        public static LookhereTutorials i;
        /// <summary>
        /// Public and static, so other code can switch the hints on or off; the running coroutines
        /// notice the change within a frame.
        /// </summary>
        public static bool ShowTapTutorials = true;
        public GameObject elementA, elementB, graph, legend;
        public GameObject elementViewMenu, compoundViewMenu;

        public GameObject[] allGraphs;
        public GameObject legendMenu;
    
        bool selectSingleElement;
        bool selectTwoElements;
        bool selectGraph ;
        bool selectLegend ;

        /// <summary>
        /// The current step: -1 none, 0 single element, 1 two elements, 2 graph, 3 legend.
        /// </summary>
        int mode = -1;

        void Awake()
        {
            i = this;
        }

        void TurnOffAll()
        {
            if (elementA.activeSelf)
                elementA.SetActive(false);

            if (elementB.activeSelf)
                elementB.SetActive(false);

            if (graph.activeSelf)
                graph.SetActive(false);
        
            if(legend.activeSelf)
                legend.SetActive(false);
        }

        void OnEnable()
        {
            TurnOffAll();
            StopAllCoroutines();
        
            // A missing key defaults to 1, so the hints show on a first run.
            ShowTapTutorials = PlayerPrefs.GetInt("ShowTapTutorials",1) == 1;

            if (ShowTapTutorials == false)
            {
                StartCoroutine(WaitForOn());
                return;
            }

            StartCoroutine(TutMode());
            StartCoroutine(ListenForOff());
        }

        IEnumerator ListenForOff()
        {
            while (true)
            {
                // StopAllCoroutines also ends this coroutine at its next yield, so after the
                // switch only the new WaitForOn keeps running.
                if (ShowTapTutorials == false)
                {
                    TurnOffAll();
                    StopAllCoroutines();
                    StartCoroutine(WaitForOn());
                }

                yield return null;
            }
        }

        IEnumerator WaitForOn()
        {
            while (true)
            {
                if (ShowTapTutorials)
                {
                    StopAllCoroutines();
                    StartCoroutine(ListenForOff());
                    StartCoroutine(TutMode());
                }

                yield return null;
            }
        }

        IEnumerator TutMode()
        {
            while (true)
            {
                // Yielding first leaves one frame between steps. TurnOffAll then clears the
                // previous step's hints before new ones are chosen.
                yield return null;

                TurnOffAll();

                if (selectSingleElement && selectTwoElements && selectGraph && selectLegend)
                {
                    ShowTapTutorials = selectLegend = selectSingleElement = selectTwoElements = selectGraph = false;
                    PlayerPrefs.SetInt("ShowTapTutorials",0);
                    PlayerPrefs.Save();
                }

                if (ShowTapTutorials == false)
                {
                    // ListenForOff is still running. On a later frame it sees the cleared flag and
                    // restarts WaitForOn itself, so a single WaitForOn remains.
                    StartCoroutine(WaitForOn());
                    yield break;
                }

                mode = -1;

                if (ElementController.i.enabled)
                {
                    mode = 0;
                }

                // Checked after ElementController, so when both controllers are enabled the
                // compound steps win.
                if (CompoundController.i.enabled)
                {
                    mode = 1;
                }

                if (mode == -1)
                {
                    continue;
                }

                // Steps run in a fixed order for each view. In the element view the single-element
                // hint comes before the legend hint. In the compound view the two-element hint
                // comes before the graph hint, and once both of its steps are done nothing is
                // shown.
                if (mode == 0)
                {
                    if (!selectSingleElement)
                    {
                        elementA.SetActive(true);
                    }
                    else if(!selectLegend)
                    {
                        mode = 3;
                        legend.SetActive(true);
                    }
                }
                else if (mode == 1 && !selectTwoElements)
                {
                    elementA.SetActive(true);
                    elementB.SetActive(true);
                }
                else if (!selectGraph)
                {
                    mode = 2;
                    graph.SetActive(true);
                }
                else
                {
                    mode = -1;
                }

                if (mode == -1)
                {
                    continue;
                }

                // Waits frame by frame until the current step is completed or its controller is
                // disabled, then breaks back to the outer loop to pick the next step.
                while (true)
                {
                    switch (mode)
                    {
                        case 0://single element first place
                            if (elementViewMenu.activeSelf)
                            {
                                selectSingleElement = true;
                                mode = -1;
                            }
                            break;
                        case 1://comparison second place
                            if (compoundViewMenu.activeSelf)
                            {
                                selectTwoElements = true;
                                mode = -1;
                            }
                            else
                            {
                                Molecule m = CompoundController.i.mMole;

                                // While the compound view is closed, the hints follow the molecule
                                // being built. No elements chosen shows both hints; H alone shows
                                // only elementB; O alone shows only elementA; any other single
                                // element, or two or more elements, hides both.
                                switch (m.ElementList.Count)
                                {
                                    case 1://add second element
                                        switch (m.ElementList[0])
                                        {
                                            case "H":
                                                if (elementA.activeSelf)
                                                    elementA.SetActive(false);
                                                if (!elementB.activeSelf)
                                                    elementB.SetActive(true);
                                                break;
                                            case "O":
                                                if (!elementA.activeSelf)
                                                    elementA.SetActive(true);
                                                if (elementB.activeSelf)
                                                    elementB.SetActive(false);
                                                break;
                                            default:
                                                if (elementA.activeSelf)
                                                    elementA.SetActive(false);
                                                if (elementB.activeSelf)
                                                    elementB.SetActive(false);
                                                break;
                                        }
                                        break;
                                    case 0://add first and second element
                                        if (!elementA.activeSelf)
                                            elementA.SetActive(true);
                                        if (!elementB.activeSelf)
                                            elementB.SetActive(true);
                                        break;
                                    default://more than two elements, hide hints
                                        if (elementA.activeSelf)
                                            elementA.SetActive(false);
                                        if (elementB.activeSelf)
                                            elementB.SetActive(false);
                                        break;
                                }
                            }
                            break;
                        case 2://graph third place
                            foreach (var item in allGraphs)
                            {
                                if (item.activeSelf)
                                {
                                    selectGraph = true;
                                    mode = -1;
                                }
                            }
                            break; 
                        case 3://legend third place
                            // activeInHierarchy also requires every parent to be active, unlike
                            // the activeSelf checks used for the other menus.
                            if (legendMenu.activeInHierarchy)
                            {
                                selectLegend = true;
                                mode = -1;
                            }
                            break;
                    }

                    // Leaving the view abandons the step without marking it done, so its hint
                    // comes back when the view is enabled again.
                    if (!ElementController.i.enabled && (mode == 0 || mode == 3))
                    {
                        mode = -1;
                    }
                    
                    if (!CompoundController.i.enabled && (mode == 1 || mode == 2))
                    {
                        mode = -1;
                    }

                    if (mode == -1)
                    {
                        break;
                    }

                    yield return null;
                }
            }
        }
    }
}
