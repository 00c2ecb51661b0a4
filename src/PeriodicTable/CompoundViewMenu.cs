/*
 * Fills the compound detail panel from a Molecule: the localized name with a fallback, the alias,
 * two formula lines, the description text and the breakdown table. It then fits the name's scale,
 * and the description's collider and scroll view, to the new text.
 */
using UnityEngine;

namespace PeriodicTable
{
    public class CompoundViewMenu : MonoBehaviour
    {
        UILabel label_commonName, label_otherNames, label_formula_line1, label_formula_line2;

        public UILabel label_Description, label_Appearance;
        public BreakdownTable breakdownTable;

        void Awake()
        {
            Transform Data = transform.Find("Data");
            label_commonName = Data.Find("Name").GetComponent<UILabel>();
            label_otherNames = Data.Find("NameAlias").GetComponent<UILabel>();
            label_formula_line1 = Data.Find("Formula/scale/Formula-1").GetComponent<UILabel>();
            label_formula_line2 = Data.Find("Formula/scale/Formula-2").GetComponent<UILabel>();
        }

        public void SetCompound(Molecule mol)
        {
            label_commonName.text = LanguageAssets.GetText(mol.name);
            if (label_commonName.text == string.Empty)
                label_commonName.text = mol.name;
			
            label_otherNames.text = mol.nameAlias;

            mol.SetFormulaLabels(ref label_formula_line1, ref label_formula_line2);

            Vector2 commonNameSize = label_commonName.relativeSize;
            Vector3 font = Vector3.one * 75;
            // The base scale is 75. If the name would be wider than 600 units, the scale is
            // divided by the overflow ratio so the width lands at exactly 600; a relative width of
            // 12 gives 900, so the scale becomes 75/1.5 = 50.
            if (commonNameSize.x * font.x > 600)
                font /= commonNameSize.x * font.x / 600;
            label_commonName.transform.localScale = font;


            label_Description.text = LanguageAssets.GetText(mol.name + "_desc");
            if (label_Description.text == string.Empty)
                label_Description.text = mol.description;

            // The box collider is resized to the text's relative size and centered half a width
            // right and half a height down, so it spans the text from the origin rightward and
            // downward. The scroll view is then reset to the new content.
            label_Description.GetComponent<Collider>().BetterCast<BoxCollider>().center = new Vector3(label_Description.relativeSize.x * .5f, label_Description.relativeSize.y * -.5f, 0);
            label_Description.GetComponent<Collider>().BetterCast<BoxCollider>().size = new Vector3(label_Description.relativeSize.x, label_Description.relativeSize.y, 0);
            label_Description.transform.parent.GetComponent<UIScrollView>().ResetPosition();
            breakdownTable.SetMoleculeMol(mol);
        }

        Color rc
        {
            get
            {
                Color r = Color.white;
                r.r = Random.Range(0, 1f);
                r.g = Random.Range(0, 1f);
                r.b = Random.Range(0, 1f);
                return r;
            }
        }
    }
}
