/*
 * Shows the elements currently chosen in CompoundController as a sorted list joined by plus signs,
 * and shows the reset button only while at least one element is chosen. The label is rewritten on
 * each OnNextListUpdated. Update polls every frame to toggle the button and clears the label once
 * the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PeriodicTable
{
    public class CurrentCompound : MonoBehaviour
    {
        public UILabel label_Formula;
        GameObject resetCompoundTableButton;
        void Awake()
        {
            resetCompoundTableButton = transform.Find("ResetCompoundTableButton").gameObject;
        }

        void OnEnable()
        {
            CompoundController.OnNextListUpdated += UpdateFormula;
        }

        void OnDisable()
        {
            CompoundController.OnNextListUpdated -= UpdateFormula;
        }


        void Update()
        {
            if (CompoundController.i != null && CompoundController.i.mMole.ElementList.Count > 0)
            {
                if (!resetCompoundTableButton.activeSelf)
                    resetCompoundTableButton.SetActive(true);
            }
            else if (resetCompoundTableButton.activeSelf)
            {
                label_Formula.text = string.Empty;
                resetCompoundTableButton.SetActive(false);
            }
        }


        void UpdateFormula(List<Molecule> nexts)
        {
            Molecule mole = CompoundController.i.mMole;

            List<string> elements = new List<string>();
            // The list is copied so that sorting does not reorder the controller's own list.
            elements.AddRange(mole.ElementList);

            if (elements.Count == 0)
            {
                label_Formula.text = string.Empty;
                return;
            }

            elements.Sort();
            label_Formula.text = string.Empty;

            int i = 0;
            for (i = 0; i < elements.Count - 1; i++)
            {
                label_Formula.text += elements[i] + "+";
            }
            // The loop stops before the last entry and leaves i on it, so no trailing plus is
            // added. H, O, H becomes H+H+O, and a single element runs the loop zero times.
            label_Formula.text += elements[i];
        }
    }
}
