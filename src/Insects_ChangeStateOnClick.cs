/*
 * Sets Insects_MainController's game state to toState when clicked.
 */
using UnityEngine;

public class Insects_ChangeStateOnClick : MonoBehaviour
{
	
	public Insects_MainController.GameState toState;
	
	public void OnClick ()
	{
		Insects_MainController.instance.cState = toState;
	}
}
