/*
 * Slides a side menu of candidate molecules in and out, and rebuilds its rows whenever
 * CompoundController raises OnNextListUpdated. Rows are clones of seedItem, a hidden template row
 * that CompoundMatchMenuItem registers on start. Each clone is placed under the template's parent
 * and stacked downward. On every update the old clones are destroyed and new ones built. An empty
 * list hides the menu and a non-empty one opens it; the open position sits just past the right
 * edge of the UI, worked out from the UIRoot height and the screen aspect.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PeriodicTable
{
    public class CompoundMatchMenu : MonoBehaviour
    {
        public static CompoundMatchMenu i;

        Vector3 startPosition;

        [HideInInspector]
        public GameObject seedItem;
        public List<GameObject> temporaryItems;

        bool isMenuOpen = true;


        int ScreenWidth, ScreenHeight;

        void Awake()
        {
            i = this;
            ScreenWidth = Screen.width;
            ScreenHeight = Screen.height;
        }

        void OnEnable()
        {
            startPosition = Vector3.zero;
            UIRoot uiRoot = FindObjectOfType(typeof(UIRoot)) as UIRoot;
            int activeHeight = uiRoot.activeHeight;
            // The UI's virtual width is activeHeight scaled by the screen aspect; half of it is
            // the right edge, and 10 is added to that. For example, activeHeight 768 on a
            // 1920x1080 screen gives 768/1080*1920/2 + 10 ≈ 692.7.
            startPosition = Vector3.right * ((float)activeHeight / ScreenHeight * ScreenWidth / 2 + 10);
            HideMenu();

            CompoundController.OnNextListUpdated += UpdateItems;
        }

        void OnDisable()
        {
            CompoundController.OnNextListUpdated -= UpdateItems;
        }

        public void ToggleMenu()
        {
            if (isMenuOpen)
            {
                HideMenu();
                isMenuOpen = false;
            }
            else
            {
                ShowMenu();
                isMenuOpen = true;
            }
        }

        public void ShowMenu()
        {
            isMenuOpen = true;
            iTween.MoveTo(gameObject, iTween.Hash("position", startPosition, "islocal", true));
        }

        public void HideMenu()
        {
            isMenuOpen = false;
            iTween.MoveTo(gameObject, iTween.Hash("position", startPosition + Vector3.right * 240, "islocal", true));
        }

        public void UpdateItems(List<Molecule> matchList)
        {
            foreach (var item in temporaryItems)
            {
                Destroy(item);
            }

            UIScrollView scrollview = GetComponentInChildren<UIScrollView>();
            scrollview.ResetPosition();


            if (matchList.Count == 0)
            {
                if (isMenuOpen)
                {
                    HideMenu();
                }
                return;
            }

            ShowMenu();

            temporaryItems = new List<GameObject>();

            int index = 0;
            foreach (var molecule in matchList)
            {
                GameObject g = Instantiate(seedItem);
                temporaryItems.Add(g);
                g.transform.parent = seedItem.gameObject.transform.parent;
                g.transform.localScale = seedItem.gameObject.transform.localScale;
                // Rows are stacked 100 units apart going down, so the third row (index 2) sits at
                // y = -200.
                g.transform.localPosition = Vector3.up * -100 * index;
                
                g.SetActive(true); 
                g.GetComponent<CompoundMatchMenuItem>().SetMolecule(molecule);

                index++;
            }

            // The scroll view is reset again after the new rows exist, so that it measures their
            // bounds.
            scrollview.ResetPosition();
        }
    }
}
