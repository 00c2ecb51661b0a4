/*
 * Declares UICheckbox as a subclass of UIToggle that adds no members of its own.
 */
using UnityEngine;

public class UICheckbox : UIToggle {

}
