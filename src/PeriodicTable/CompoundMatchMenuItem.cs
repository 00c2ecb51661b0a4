/*
 * One row of the match menu: it shows a molecule's formula and localized name and, when clicked,
 * hands that molecule to CompoundController.i.SelectItem.
 */
using UnityEngine;

namespace PeriodicTable
{
    public class CompoundMatchMenuItem : MonoBehaviour
    {
        [HideInInspector]
        public Molecule mMolecule;

        UILabel formulaLabel;
        UILabel formulaLabel2;
        UILabel nameLabel;

        void Awake()
        {
            formulaLabel = 	 transform.Find ("Formula").GetComponent<UILabel>();
            formulaLabel2 =  transform.Find ("Formula2").GetComponent<UILabel>();
            nameLabel 	  = 	 transform.Find ("Name").GetComponent<UILabel>();
        }

        // Use this for initialization
        void Start()
        {
            // The first row to start becomes the menu's template and is hidden. Clones made from
            // it find seedItem already set, so they stay visible.
            if (CompoundMatchMenu.i.seedItem == null)
            {
                CompoundMatchMenu.i.seedItem = gameObject;
                gameObject.SetActive(false);
            }
        }

        public void SetMolecule(Molecule m)
        {
            mMolecule = m;
            mMolecule.SetFormulaLabels(ref formulaLabel,ref formulaLabel2);
            nameLabel.text = LanguageAssets.GetText(m.name);
            // If the lookup returns an empty string, the molecule's raw name is shown instead.
            if (nameLabel.text == string.Empty)
                nameLabel.text = m.name;
        }

        void OnClick()
        {
            CompoundController.i.SelectItem(mMolecule);
        }
    }
}
