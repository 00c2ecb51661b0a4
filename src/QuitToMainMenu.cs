/*
 * Quit loads the scene at build index 0.
 */
using UnityEngine;

public class QuitToMainMenu : MonoBehaviour {

	public void Quit () {
		Application.LoadLevel(0);
	}
}
