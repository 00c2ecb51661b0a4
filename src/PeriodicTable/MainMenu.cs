/*
 * Drives a sliding menu: Items moves 1500 units left per page, and indx tracks the current help
 * page. The Back and Next buttons slide in and out, and Next's label key switches between About
 * and Next. GoNext walks through item_Help and returns to the main page after the last one. GoBack
 * steps back one page, or returns to the main page from options, and ShowOptions goes back before
 * showing Back and hiding Next.
 */
using UnityEngine;

namespace PeriodicTable
{
	public class MainMenu : MonoBehaviour
	{
		public GameObject Items;
		public GameObject Options;
		public Transform[] item_Help;
		public Transform item_Main;
		
		public GameObject Next;
		 UILabel nextText;

		public GameObject Back;
		
		int indx;
		
		bool isOptions;

		float xPos;

		float timeToSlide;

		void OnEnable()
		{
			Items.transform.localPosition = Vector3.zero;
			item_Main.localPosition = Vector3.zero;
			
			nextText = Next.GetComponentInChildren<UILabel>();
			
			// x = -800 is Back's hidden position; GoNext and ShowOptions slide it to the X that
			// PositionByScreen computes.
			Back.transform.localPosition = new Vector3(-800f, -225f, 0f);
			Next.GetComponent<PositionByScreen>().enabled = true;

		}
		
		void GoMainMenu()
		{	
			indx++;
			// The main item is placed one page past the current one and Items slides there, so the
			// return moves forward; from indx 2, indx becomes 3, item_Main goes to x = 4500 and
			// Items slides to -4500. When the tween finishes, OnEnable puts both back at zero.
			item_Main.localPosition = Vector3.right * 1500f * indx;
			iTween.MoveTo(Items, iTween.Hash("x", -1500 * indx, "islocal", true, "oncompletetarget", gameObject, "oncomplete", "OnEnable", "time", timeToSlide));
			// indx is cleared at once, before the tween ends, so later navigation counts from the
			// main page.
			indx = 0;
			
			iTween.Stop(Next);
			Next.GetComponent<PositionByScreen>().enabled = true;
			nextText.GetComponent<LanguageLabel>().key = "About";
			
			iTween.Stop(Back);
			iTween.MoveTo(Back, iTween.Hash("position", new Vector3(-800f, -225f, 0f), "islocal", true, "time", timeToSlide));
		}
		
		void ShowOptions()
		{

			GoBack();
			isOptions = true;
			//show back
			iTween.Stop(Back);
			iTween.MoveTo(Back, iTween.Hash("position", new Vector3(Back.GetComponent<PositionByScreen>().GetX(), -225f, 0f), "islocal", true, "time", timeToSlide));
			
			//hide next
			iTween.Stop(Next);
			Next.GetComponent<PositionByScreen>().enabled = false;
			iTween.MoveTo(Next, iTween.Hash("position", new Vector3(800f, -225f, 0f), "islocal", true, "time", timeToSlide));
		}
		
		void GoBack()
		{
			if(isOptions) {
				Back.GetComponent<PositionByScreen>().enabled = false;
				GoMainMenu();
				isOptions = false;
				return;
			}
			
			indx--;
			iTween.MoveTo(Items, iTween.Hash("x", -1500 * indx, "islocal", true, "time", timeToSlide));
			// On reaching the first page, Back slides to its hidden position and Next reads About
			// again.
			if(indx == 0) {
				iTween.Stop(Back);
				nextText.GetComponent<LanguageLabel>().key = "About";
				
				Back.GetComponent<PositionByScreen>().enabled = false;
				iTween.MoveTo(Back, iTween.Hash("position", new Vector3(-800f, -225f, 0f), "islocal", true, "time", timeToSlide));
			}
		}
		
		void GoNext()
		{
			// Once indx equals item_Help.Length, the last help page is showing, and Next leads
			// back to the main page instead of sliding further.
			if(indx == item_Help.Length) {
				Back.GetComponent<PositionByScreen>().enabled = false;
				GoMainMenu();
				return;
			}
			
			//show back
			iTween.Stop(Back);
			iTween.MoveTo(Back, iTween.Hash("position", new Vector3(Back.GetComponent<PositionByScreen>().GetX(), -225f, 0f), "islocal", true, "time", timeToSlide));
			
			indx++;
			iTween.Stop(Items);
			iTween.MoveTo(Items, iTween.Hash("x", -1500 * indx, "islocal", true, "time", timeToSlide));

			nextText.GetComponent<LanguageLabel>().key = "Next";
		}
	}
}
