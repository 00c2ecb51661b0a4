/*
 * Swaps the main menu for the game board when this object receives an OnClick message.
 */
using UnityEngine;

namespace PeriodicTable
{
	public class GameButton : MonoBehaviour
	{
		public GameObject gameBoard;
		public GameObject mainMenu;
		
		void OnClick()
		{
			mainMenu.SetActive(false);
			gameBoard.SetActive(true);
		}
	}
}
