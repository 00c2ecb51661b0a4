/*
 * Fills a compact set of compound labels and shrinks long text according to its character count.
 */
using UnityEngine;

namespace PeriodicTable
{
    public class CompoundViewMenuSimple : MonoBehaviour
    {
        public UILabel label_name, label_formula_line1, label_formula_line2;

        public void SetCompound(Molecule mol)
        {
            mol.SetFormulaLabels(ref label_formula_line1, ref label_formula_line2);
            label_name.text = mol.name;

            float n = label_name.text.Length;
            // Names of 36 or more characters are scaled to 1800/n. At 36 this equals 50, which
            // matches the fixed 50 used below; 45 characters give 40.
            if (n >= 36)
                label_name.transform.localScale = (Vector3.one * 1800) / n;
            else
                label_name.transform.localScale = Vector3.one * 50f;

            float atomsWidth = label_formula_line1.text.Length;
            // Both formula lines take their scale from the length of line one: 900/18 = 50 at the
            // threshold, and 30 characters give 30.
            if (atomsWidth >= 18)
                label_formula_line1.transform.localScale = label_formula_line2.transform.localScale = (Vector3.one * 900) / atomsWidth;
            else
                label_formula_line1.transform.localScale = label_formula_line2.transform.localScale = Vector3.one * 50f;
        }
    }
}
