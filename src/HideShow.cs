/*
 * On click, activates ShowThese and then deactivates HideThese, skipping null entries, so an
 * object in both lists ends up hidden.
 */
using UnityEngine;

public class HideShow : MonoBehaviour {

	public GameObject[] HideThese;
	public GameObject[] ShowThese;	
	
	public void OnClick(){
		foreach (GameObject obj in ShowThese) {
			if(obj)
			{
				obj.SetActive(true);
			}
		}
		
		foreach (GameObject obj in HideThese) {
			if(obj)
			{
				obj.SetActive(false);
			}
		}
	
	}
}
