/*
 * On click, hides one set of objects and shows another. showBeforeHide picks which step runs
 * first, and showAfterSeconds is the pause between the two steps; with zero or less, both steps
 * run at once. The arrays ending in "These" switch the object and all of its children through
 * SetActiveRecursively. The arrays ending in "Single" change only the object's own active flag.
 */
using UnityEngine;
using System.Collections;

public class PrincessHideShow : MonoBehaviour {
	public GameObject[] hideThese;
	public GameObject[] showThese;

	public GameObject[] hideSingle;
	public GameObject[] showSingle;

	public bool showBeforeHide=false;
	public float showAfterSeconds=0.5f;

	void OnClick(){
		if(showBeforeHide){
			if(showAfterSeconds>0){
			// The coroutines are started by their string name, which is how StopCoroutine refers
			// to them.
			StartCoroutine("ShowHideStuff");
			}else{
				ShowHideNow();
			}
		}else{
			if(showAfterSeconds>0){
			StartCoroutine("HideShowStuff");
			}else{
				HideShowNow();
			}
		}
	}
	
	IEnumerator HideShowStuff(){
		foreach(GameObject toHide in hideThese){
			toHide.active=false;
			toHide.SetActiveRecursively(false);
		}
		foreach(GameObject toHide in hideSingle){
			toHide.active=false;
		}

		// Hiding runs before showing, so an object listed in both a hide and a show array ends up
		// shown.
		yield return new WaitForSeconds(showAfterSeconds);

		foreach(GameObject toShow in showThese){
			toShow.SetActiveRecursively(true);
		}
		
		foreach(GameObject toShow in showSingle){
			toShow.active=true;
		}

		StopCoroutine("HideShowStuff");
	}

	void HideShowNow(){
		
		foreach(GameObject toHide in hideThese){
			toHide.active=false;
			toHide.SetActiveRecursively(false);
		}
		foreach(GameObject toHide in hideSingle){
			toHide.active=false;
		}

		foreach(GameObject toShow in showThese){
			toShow.SetActiveRecursively(true);
		}
		
		foreach(GameObject toShow in showSingle){
			toShow.active=true;
		}
	}
	
	
	
	IEnumerator ShowHideStuff(){

		foreach(GameObject toShow in showThese){
			toShow.SetActiveRecursively(true);
		}
		
		foreach(GameObject toShow in showSingle){
			toShow.active=true;
		}

		// Here showing runs first, so an object listed in both a show and a hide array ends up
		// hidden.
		yield return new WaitForSeconds(showAfterSeconds);
		
		foreach(GameObject toHide in hideThese){
			toHide.active=false;
			toHide.SetActiveRecursively(false);
		}
		foreach(GameObject toHide in hideSingle){
			toHide.active=false;
		}
		
		StopCoroutine("HideShowStuff");
	}

	void ShowHideNow(){

		foreach(GameObject toShow in showThese){
			toShow.SetActiveRecursively(true);
		}
		
		foreach(GameObject toShow in showSingle){
			toShow.active=true;
		}

		foreach(GameObject toHide in hideThese){
			toHide.active=false;
			toHide.SetActiveRecursively(false);
		}
		foreach(GameObject toHide in hideSingle){
			toHide.active=false;
		}
	}
}
