/*
 * Forwards a click on this object to the shared match menu's ToggleMenu.
 */
using UnityEngine;

namespace PeriodicTable
{
    public class CompoundMatchMenuToggle : MonoBehaviour
    {
        void OnClick()
        {
            CompoundMatchMenu.i.ToggleMenu();
        }
    }
}
