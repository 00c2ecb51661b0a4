/*
 * Runs the build puzzle picker: enabling it shows the category list, and Back steps from an open
 * category to the list or from the list to the main menu.
 */
using UnityEngine;

public class SelectBuildPuzzleController : MonoBehaviour {

	public UIScrollView scrollView;
	public GameObject screen_MainMenu;
	public GameObject puzzleCategory;
	public GameObject[] puzzleCategorySelections;
	
	private bool resetScroll = false;
	
	private void OnEnable()
	{
		BackToCategories();
	}
	
	public void Back()
	{
		foreach(GameObject categoryToCheck in puzzleCategorySelections)
		{
			// An active category means the picker is inside one, so Back returns to the list
			// instead of leaving.
			if(categoryToCheck.activeSelf)
			{
				BackToCategories();
				return;
			}
		}
		
		screen_MainMenu.SetActive(true);
		gameObject.SetActive(false);
	}
	
	
	private void BackToCategories()
	{
		foreach (GameObject categoriesToHide in puzzleCategorySelections) {
			categoriesToHide.SetActive(false);
		}

		puzzleCategory.SetActive(true);

		ResetScrollView();
	}

	public void ResetScrollView()
	{
		// Defers the reset to LateUpdate, so it runs once after this frame's Update calls.
		resetScroll = true;
	}

	private void LateUpdate()
	{
		if(resetScroll)
		{
			scrollView.ResetPosition();
			resetScroll = false;
		}
	}
}
