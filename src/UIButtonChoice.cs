/*
 * When clicked, passes this button object's name to UIController.MakeSelection.
 */
using UnityEngine;

public class UIButtonChoice : MonoBehaviour {
	public void OnClick(){
		UIController.instance.MakeSelection (gameObject.name);
	}
}
