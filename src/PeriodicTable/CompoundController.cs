/*
 * Lets the user build a compound by tapping element cubes. Each tap adds or removes a symbol in
 * the current selection. Every known molecule is then checked to find the ones made of exactly the
 * selection (match) and the extra symbols that could still be added (next). The cube grid is
 * recoloured so only selected and next cubes can be tapped, and OnNextListUpdated passes match to
 * listeners. Tap handlers are hooked to FingerGestures only while the component is enabled, and
 * enabling or disabling it clears the selection.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Linq;

namespace PeriodicTable
{
    public class CompoundController : MonoBehaviour
    {
        /// <summary>
        /// Listeners get the match list after a successful toggle and after every CleanTable.
        /// </summary>
        public delegate void NextListUpdatedDelegate(List<Molecule> match);
        public static event NextListUpdatedDelegate OnNextListUpdated;

        public static CompoundController i;
        public GameObject compoundMatchMenu;
        public GameObject compoundCurrent;

        public CompoundViewMenu compoundViewMenu;

        public CompoundViewMenuSimple compoundViewMenuSimple;

        public Texture selectionDecal;


        public GameObject backButton;

        [HideInInspector]
        public Molecule mMole = new Molecule();//list of elements currently selected
        [HideInInspector]
        public List<string> next = new List<string>();//list of other elements
        [HideInInspector]
        public List<Molecule> match = new List<Molecule>();//list of elements and compounds which can be made from the current selection and next list items

        public AudioClip audio_SelectElement;
        public AudioClip audio_DeselectElement;

        public GameObject CompoundSplash;

        /// <summary>
        /// Holds two copies of the 118-element grid, entries 0..117 and 118..235. Element number n
        /// is drawn by cubes n - 1 and n + 117; for example, element 3 is cubes 2 and 120.
        /// </summary>
        public GameObject[] allElementCubes;

        public GameObject helpMenu;
        
        void Awake()
        {

            
            i = this;

        }

        void ExitElementsView()
        {

            ElementController.i.viewer.gameObject.SetActive(false);

        }
        void ExitCompoundsView()
        {
        }

        /// <summary>
        /// A ray through the UI camera that hits any collider means the tap landed on UI, so the
        /// selection changes only when that ray misses and CheckElement reports a toggle.
        /// UpdateTable must follow GetNextElements because it reads the next list just built.
        /// </summary>
        void ManualTap(Vector2 position)
        {
            AlignAssistant aa = UnityEngine.Object.FindObjectOfType(typeof(AlignAssistant)) as AlignAssistant;
            if (aa != null && aa.codePrompt != null && aa.codePrompt.activeSelf)
            {
                return;      
            }

            if (!Physics.Raycast(UICamera.mainCamera.ScreenPointToRay(Input.mousePosition)) && CheckElement(Input.mousePosition))
            {
                GetNextElements();
                UpdateTable();
                if (OnNextListUpdated != null)
                {
                    OnNextListUpdated(match);
                }
            }

        }
        /// <summary>
        /// Same flow as ManualTap, but both rays go through the screen centre instead of the
        /// pointer position.
        /// </summary>
        void LaserTap(Vector2 position)
        {
            AlignAssistant aa = UnityEngine.Object.FindObjectOfType(typeof(AlignAssistant)) as AlignAssistant;
            if (aa != null && aa.codePrompt != null && aa.codePrompt.activeSelf)
            {
                return;
            }

            if (!Physics.Raycast(UICamera.mainCamera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2))) && CheckElement(new Vector3(Screen.width / 2, Screen.height / 2)))
            {
                GetNextElements();
                UpdateTable();
                if (OnNextListUpdated != null)
                {
                    OnNextListUpdated(match);
                }
            }

        }

        void ShowHelp()
        {

            helpMenu.SetActive(true);

        }
        void HideHelp()
        {

            helpMenu.SetActive(false);
        }

        void CloseSplash()
        {

            CompoundSplash.SetActive(false);
        }

        /// <summary>
        /// Clears the selection so each session starts with an untouched grid. The FingerGestures
        /// subscriptions added here are removed in OnDisable.
        /// </summary>
        void OnEnable()
        {
            compoundMatchMenu.SetActive(true);
            compoundCurrent.SetActive(true);

            helpMenu.SetActive(true);
            CompoundSplash.SetActive(true);

            CleanTable();
            FingerGestures.OnTap += ManualTap;
            FingerGestures.OnTwoFingerTap += LaserTap;
        }
        void OnDisable()
        {
            // Nothing below runs when Application.isPlaying is false.
            if (!Application.isPlaying)
            {
                return;
            }

            compoundMatchMenu.SetActive(false);
            compoundViewMenu.gameObject.SetActive(false);
            compoundViewMenuSimple.gameObject.SetActive(false);

            compoundCurrent.SetActive(false);

            CompoundSplash.SetActive(false);

            CleanTable();
            FingerGestures.OnTap -= ManualTap;
            FingerGestures.OnTwoFingerTap -= LaserTap;
        }
        /// <summary>
        /// Returns true only when a cube was hit and the selection changed. Other hit objects are
        /// sent an OnTap message and false is returned, so callers skip the recompute.
        /// </summary>
        bool CheckElement(Vector3 hitPosition)
        {

            AlignAssistant aa = UnityEngine.Object.FindObjectOfType(typeof(AlignAssistant)) as AlignAssistant;
            if (aa != null && aa.codePrompt != null && aa.codePrompt.activeSelf)
            {
                return false;
            }
            RaycastHit hit;
            if (Physics.Raycast(MainController.mainCamera.ScreenPointToRay(hitPosition), out hit, Mathf.Infinity, -LayerMask.NameToLayer("ElementBlock")))
            {

                Debug.DrawLine(MainController.mainCamera.transform.position, hit.point, Color.cyan, 5);


                GameObject go = hit.collider.gameObject;

                int ind = -1;
                for (int i = 0; i < allElementCubes.Length; i++)
                {

                    if (go == allElementCubes[i])
                    {
                        ind = i;
                        break;
                    }

                }

                if (ind == -1)
                {
                    go.SendMessage("OnTap", SendMessageOptions.DontRequireReceiver);
                    return false;
                }


                // Example: cube 120 gives 120 % 118 + 1 = 3, the same element as cube 2. This
                // assumes allE is indexed by element number.
                Element e = MainController.i.allE[ind % 118 + 1];


                // A selected symbol is removed and its cube tweened back to local height 0.
                // Otherwise the symbol is added with amount 1 and its cube raised to height 5.
                if (mMole.Contains(e.symbol))
                {
                    mMole.RemoveElement(e.symbol);
                    NGUITools.PlaySound(audio_DeselectElement);
                    iTween.MoveTo(go, iTween.Hash("y", 0, "islocal", true));


                }
                else
                {

                    mMole.AddElement(e.symbol, 1f);
                    NGUITools.PlaySound(audio_SelectElement);
                    iTween.MoveTo(go, iTween.Hash("y", 5f, "islocal", true));
                }

                return true;

            }

            return false;

        }

        /// <summary>
        /// Disabled colliders make dimmed cubes untappable, since the raycast in CheckElement
        /// passes through them.
        /// </summary>
        void UpdateTable()
        {



            // With nothing selected, every cube is grey and tappable, and next is not consulted.
            if (mMole.ElementList.Count == 0)
            {


                foreach (Element el in MainController.i.allE)
                {



                    if (el == null)
                    {
                        continue;
                    }

                    if (el.number == 0)
                    {
                        continue;
                    }
                    allElementCubes[el.number - 1].GetComponent<Renderer>().material.color = Color.gray;
                    allElementCubes[el.number - 1].GetComponent<Renderer>().material.SetTexture("_DecalTex", null);
                    allElementCubes[el.number - 1].GetComponent<Collider>().enabled = true;


                    allElementCubes[el.number + 117].GetComponent<Renderer>().material.color = Color.gray;
                    allElementCubes[el.number + 117].GetComponent<Renderer>().material.SetTexture("_DecalTex", null);
                    allElementCubes[el.number + 117].GetComponent<Collider>().enabled = true;

                }


                return;
            }


            // The passes run as dim-all, then next, then selected, each overriding the one before.
            // A symbol found in both next and the selection therefore ends up shown as selected.
            foreach (Element el in MainController.i.allE)
            {



                if (el == null)
                {
                    continue;
                }

                if (el.number == 0)
                {
                    continue;
                }
                allElementCubes[el.number - 1].GetComponent<Renderer>().material.color = Color.white * 0.125f;
                allElementCubes[el.number - 1].GetComponent<Renderer>().material.SetTexture("_DecalTex", null);
                allElementCubes[el.number - 1].GetComponent<Collider>().enabled = false;

                allElementCubes[el.number + 117].GetComponent<Renderer>().material.color = Color.white * 0.125f;
                allElementCubes[el.number + 117].GetComponent<Renderer>().material.SetTexture("_DecalTex", null);
                allElementCubes[el.number + 117].GetComponent<Collider>().enabled = false;

            }




            for (int i = 0; i < next.Count; i++)
            {

                int index = Elements.ElementBySymbol(next[i]).number;
                allElementCubes[index - 1].GetComponent<Renderer>().material.color = Color.gray;
                allElementCubes[index - 1].GetComponent<Collider>().enabled = true;
                allElementCubes[index + 117].GetComponent<Renderer>().material.color = Color.gray;
                allElementCubes[index + 117].GetComponent<Collider>().enabled = true;

            }

            for (int i = 0; i < mMole.ElementList.Count; i++)
            {


                Element e = Elements.ElementBySymbol(mMole.ElementList[i]);
                int index = e.number;




                allElementCubes[index - 1].GetComponent<Renderer>().material.color = Color.white;
                allElementCubes[index - 1].GetComponent<Renderer>().material.SetTexture("_DecalTex", selectionDecal);
                allElementCubes[index - 1].GetComponent<Collider>().enabled = true;
                allElementCubes[index + 117].GetComponent<Renderer>().material.color = Color.white;
                allElementCubes[index + 117].GetComponent<Renderer>().material.SetTexture("_DecalTex", selectionDecal);
                allElementCubes[index + 117].GetComponent<Collider>().enabled = true;




            }
        }

        void ResetCompoundTable()
        {

            CleanTable();

        }

        /// <summary>
        /// Clears the selection and restores both copies of every cube to grey and tappable. Each
        /// cube drops to local y 0 at once, without a tween, by subtracting its current height.
        /// Next and match are then recomputed and listeners notified, just as after a tap.
        /// </summary>
        void CleanTable()
        {
            mMole.Clear();
            foreach (Element el in MainController.i.allE)
            {



                if (el == null)
                {
                    continue;
                }

                if (el.number == 0)
                {
                    continue;
                }

                allElementCubes[el.number - 1].GetComponent<Renderer>().material.color = Color.gray;
                allElementCubes[el.number - 1].GetComponent<Renderer>().material.SetTexture("_DecalTex", null);
                allElementCubes[el.number - 1].GetComponent<Collider>().enabled = true;
                allElementCubes[el.number - 1].transform.localPosition -= (Vector3.up * allElementCubes[el.number - 1].transform.localPosition.y);


                allElementCubes[el.number + 117].GetComponent<Renderer>().material.color = Color.gray;
                allElementCubes[el.number + 117].GetComponent<Renderer>().material.SetTexture("_DecalTex", null);
                allElementCubes[el.number + 117].GetComponent<Collider>().enabled = true;
                allElementCubes[el.number + 117].transform.localPosition -= (Vector3.up * allElementCubes[el.number + 117].transform.localPosition.y);


            }

            GetNextElements();
            UpdateTable();
            if (OnNextListUpdated != null)
            {
                OnNextListUpdated(match);
            }
        }

        /// <summary>
        /// Treats the selection as a multiset of symbols. For each molecule, every selected symbol
        /// removes one matching entry from a copy of the molecule's element list, and the molecule
        /// is skipped if any symbol is missing. An empty remainder puts the molecule in match;
        /// leftover symbols join next once each. Example: selection [H] against a molecule listing
        /// [H, O] leaves [O], so O joins next.
        /// </summary>
        void GetNextElements()
        {

            next = new List<string>();
            match = new List<Molecule>();



            List<string> selection = new List<string>();
            selection.AddRange(mMole.ElementList);

            for (int m = 0; m < Molecules.AllMolecules.Count; m++)
            {
                // The description must be non-empty, or indexing [0] throws.
                if (Molecules.AllMolecules[m].description[0] == '=')
                {
                    continue;
                }


                if (LanguageAssets.currentLanguage != "English" && LanguageAssets.GetText(Molecules.AllMolecules[m].name) == string.Empty)
                {
                    continue;
                }




                List<string> remaining = new List<string>();
                remaining.AddRange(Molecules.AllMolecules[m].ElementList);


                // check if number of molecule elements is bigger than the input selection
                if (selection.Count > remaining.Count)
                {

                    continue;
                }

                // check to see if the molecule contains all of the input elements
                bool contains = true;
                for (int i = 0; i < selection.Count; i++)
                {
                    if (remaining.Contains(selection[i]))
                    {
                        remaining.Remove(selection[i]);
                    }
                    else
                    {
                        contains = false;
                        break;
                    }
                }

                if (!contains)
                {
                    continue;
                }

                // if the molecule contains only what is within the input selection, add it to the render 
                if (remaining.Count == 0)
                {
                    match.Add(Molecules.AllMolecules[m]);
                }
                else// if the molecule contains more than the input selection, add the excess to the next list
                {
                    for (int j = 0; j < remaining.Count; j++)
                    {
                        if (remaining[j] == string.Empty)
                        {
                            Debug.Log(Molecules.AllMolecules[m].name + " : " + remaining[j]);
                        }
                        if (!next.Contains(remaining[j]))
                        {
                            next.Add(remaining[j]);
                        }
                    }
                }
            }

            // With two or more symbols selected, the sort key is the molecule's count of the first
            // symbol × 1000 plus its count of the second. Counts 2 and 1 give 2001, which sorts
            // after counts 1 and 5 giving 1005. Symbols after the second don't affect the order.
            if (mMole.ElementList.Count > 1)
            {
                match.Sort((x, y) => (x.Contents[mMole.ElementList[0]] * 1000f + x.Contents[mMole.ElementList[1]]).CompareTo(y.Contents[mMole.ElementList[0]] * 1000f + y.Contents[mMole.ElementList[1]]));
            }
            else
            {
                match.Sort((x, y) => x.Contents[mMole.ElementList[0]].CompareTo(y.Contents[mMole.ElementList[0]]));
            }
        }

        /// <summary>
        /// Each call adds CloseCompoundViewMenu to MainController.OnEscape, and each close removes
        /// one copy, so calls should be paired with closes.
        /// </summary>
        public void SelectItem(Molecule m)
        {
            compoundMatchMenu.SetActive(false);
            compoundCurrent.SetActive(false);
            compoundViewMenu.gameObject.SetActive(true);


            compoundViewMenu.SetCompound(m);
            backButton.SetActive(false);

            MainController.OnEscape += CloseCompoundViewMenu;

        }
        /// <summary>
        /// Waits one frame first so the click that started it doesn't count, then closes the view
        /// on the next mouse press.
        /// </summary>
        IEnumerator ListenCloseMenu()
        {
            yield return null;
            while (!Input.GetMouseButtonDown(0))
            {

                yield return null;
            }
            CloseCompoundViewMenu();
        }

        /// <summary>
        /// Undoes SelectItem and also resets the camera.
        /// </summary>
        public void CloseCompoundViewMenu()
        {
            ManualCamera.ResetCamera();
            MainController.OnEscape -= CloseCompoundViewMenu;
            backButton.SetActive(true);

            compoundViewMenu.gameObject.SetActive(false);
            compoundViewMenuSimple.gameObject.SetActive(false);
            compoundCurrent.SetActive(true);
            compoundMatchMenu.SetActive(true);
        }
    }
}
