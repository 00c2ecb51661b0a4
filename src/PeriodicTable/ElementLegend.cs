/*
 * Lets the user filter the periodic table by category with a set of UIToggle boxes. Each box is
 * paired by position with one array of child indices. Unchecking a box turns those tiles black and
 * disables their colliders under both elements_chart and elements_mat. UpdateChart applies the
 * choices when the legend is disabled; while any box is unchecked it also colors the border yellow
 * and shows the reset button. Reset checks every box and returns every tile to gray.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PeriodicTable
{
    public class ElementLegend : MonoBehaviour
    {
        /// <summary>
        /// Sorted by object name in Awake. The i-th toggle in that order controls the i-th array in
        /// allCharts, so renaming a toggle or reordering the Add calls changes which group a box
        /// controls.
        /// </summary>
        List<UIToggle> boxes;
        public Transform elements_chart, elements_mat;
        public GameObject resetButton;
        public UISprite legendBorder_chart, legendBorder_mat;

        bool init;
        bool autoD;

        /// <summary>
        /// Each number is used directly as a child index of elements_chart and elements_mat. Both
        /// parents therefore need their tiles ordered to match, with more than 118 children.
        /// </summary>
        int[] NonMetals = { 1, 6, 7, 8, 15, 16, 34 };

        int[] AlkaliMetals = { 3, 11, 19, 37, 55, 87 };
        int[] AlkalineEarthMetals = { 4, 12, 20, 38, 56, 88 };
        int[] TransitionMetals = 
        { 
            21, 22, 23, 24, 25, 26, 27, 28, 29, 30,
            39, 40, 41, 42, 43, 44, 45, 46, 47, 48,
            72, 73, 74, 75, 76, 77, 78, 79, 80, 112 
        };
        int[] PostTransitionMetals = { 13, 31, 49, 50, 81, 82, 83 };
        int[] Metalloids = { 5, 14, 32, 33, 51, 52, 84 };
        int[] Lanthanides = { 57, 58, 59, 60, 61, 62, 63, 64, 65, 66, 67, 68, 69, 70, 71 };
        int[] Actanides = { 89, 90, 91, 92, 93, 94, 95, 96, 97, 98, 99, 100, 101, 102, 103 };
        int[] Transactinides = { 104, 105, 106, 107, 108, 109, 110, 111 };
        int[] NobleGases = { 2, 10, 18, 36, 54, 86 };
        int[] Halogens = { 9, 17, 35, 53, 85 };
        int[] Unknowns = { 113, 114,115,116,117, 118 };

        List<int[]> allCharts = new List<int[]>();

        void Awake()
        {
            boxes = new List<UIToggle>();
            boxes.AddRange(GetComponentsInChildren<UIToggle>());
            boxes.Sort(delegate(UIToggle x, UIToggle y)
            {
                return x.name.CompareTo(y.name);
            });

            allCharts.Add(NonMetals);
            allCharts.Add(AlkaliMetals);
            allCharts.Add(AlkalineEarthMetals);
            allCharts.Add(TransitionMetals);
            allCharts.Add(PostTransitionMetals);
            allCharts.Add(Transactinides);
            allCharts.Add(Metalloids);
            allCharts.Add(Lanthanides);
            allCharts.Add(Actanides);
            allCharts.Add(NobleGases);
            allCharts.Add(Halogens);
            allCharts.Add(Unknowns);

            resetButton.SetActive(false);

            // The legend starts hidden. init is set after the lists are filled, so Reset can tell
            // that they exist.
            gameObject.SetActive(false);

            init = true;

        }

        void OnEnable()
        {
        }

        void OnDisable()
        {
            // Closing the legend is what applies the checkbox choices to the table.
            UpdateChart();
        }

        public void Reset()
        {
            resetButton.SetActive(false);

            // Reset is also the message Unity sends in the editor when the component is added or
            // reset. Until Awake has filled the lists, only the button is hidden.
            if (!init)
            {
                return;
            }

            for (int i = 0; i < 12; i++)
            {
                boxes[i].value = true;
                foreach(int element in allCharts[i])
                {
                    elements_chart.GetChild(element).GetComponent<Collider>().enabled = true;
                    elements_chart.GetChild(element).GetComponent<Renderer>().material.color = Color.gray;
                    elements_mat.GetChild(element).GetComponent<Collider>().enabled = true;
                    elements_mat.GetChild(element).GetComponent<Renderer>().material.color = Color.gray;
                }
            }

            resetButton.SetActive(false);
        }
	
        public void UpdateChart()
        {
            bool anyUnchecked = false;
            for (int i = 0; i < 12; i++)
            {
                if (!boxes[i].value)
                {
                    anyUnchecked = true;
                }
                foreach(int element in allCharts[i])
                {
                    elements_chart.GetChild(element).GetComponent<Collider>().enabled = boxes[i].value;
                    elements_chart.GetChild(element).GetComponent<Renderer>().material.color = boxes[i].value ? Color.gray : Color.black;
                    elements_mat.GetChild(element).GetComponent<Collider>().enabled = boxes[i].value;
                    elements_mat.GetChild(element).GetComponent<Renderer>().material.color = boxes[i].value ? Color.gray : Color.black;
                }
            }

            if (!anyUnchecked)
            {
                legendBorder_chart.color = legendBorder_mat.color = Color.white;
            }
            else
            {
                legendBorder_chart.color = legendBorder_mat.color = Color.yellow;
            }

            if (resetButton != null)
                resetButton.SetActive(anyUnchecked);
        }
    }
}
