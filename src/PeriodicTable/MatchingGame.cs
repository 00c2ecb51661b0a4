/*
 * Runs a four-choice quiz on one element. SelectElement shows the element's number, symbol, mass
 * and name, then hides one of them behind an overlay. It fills the four buttons with that property
 * of the element and of three other distinct elements, in random order. Each button handler passes
 * its label text to SelectChoice. SelectChoice scores the text against correctChoice, animates a
 * check or cross mark, plays a sound, updates the score and asks the next question at once.
 * Enabling the object asks a new question and clears the marks and particles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace PeriodicTable
{
	public class MatchingGame : MonoBehaviour {

		Element selectedElement;

		public UILabel element_number;
		public UILabel element_symbol;
		public UILabel element_weight;
		public UILabel element_elname;

		public UILabel category;

		public UILabel choice1;
		public UILabel choice2;
		public UILabel choice3;
		public UILabel choice4;

		public UILabel scoreLabel;
		public UISprite mark_check;
		public UISprite mark_ehks;

		string correctChoice;
		int totalCorrect;
		int totalQuestions;

		public GameObject ResetButton;
		public AudioClip winClip;
		public AudioClip loseClip;
		AudioSource mAudio;
		public ParticleSystem winSystem;

		public GameObject obscure_number;
		public GameObject obscure_symbol;
		public GameObject obscure_weight;
		public GameObject obscure_elname;

		Coroutine routine;

		// Use this for initialization
		void Start () {
			scoreLabel.text = string.Empty;
			ResetButton.SetActive(false);
			SelectElement();
			mAudio = GetComponent<AudioSource>();
		}

		/// <summary>
		/// OnEnable runs before Start on first activation, so Start's SelectElement replaces the
		/// first question.
		/// </summary>
		void OnEnable() {
			SelectElement();

			mark_check.alpha = 0;
			mark_ehks.alpha = 0;
			category.transform.localScale = Vector3.one;
			winSystem.Clear();
		}

		public void ResetCounter() {
			totalCorrect = 0;
			totalQuestions = 0;
			scoreLabel.text = "0/0";
			ResetButton.SetActive(false);
		}

		/// <summary>
		/// Shows the given mark alone at full alpha, holds it a quarter second, then fades it out
		/// over about one second.
		/// </summary>
		IEnumerator AnimateMark(UISprite mark) {
			mark_check.alpha = 0;
			mark_ehks.alpha = 0;

			mark.alpha = 1f;
			float alpha = 1f;

			yield return new WaitForSeconds(0.25f);

			while (alpha > 0) {
				alpha -= Time.deltaTime;
				mark.alpha = alpha;
				yield return null;
			}
			mark.alpha = 0;
		}

		IEnumerator PulseCategoryLabel() {
			category.transform.localScale = Vector3.one;
			float time = 0.5f;
			while (time > 0) {
				time -= Time.deltaTime;
				// Scale follows 1 + 0.15·sin(π·time/0.5) as time runs from 0.5 down to 0, peaking
				// at 1.15 when time is 0.25.
				category.transform.localScale = Vector3.one * (1 + 0.15f * Mathf.Sin(Mathf.PI * time / 0.5f));
				yield return null;
			}
			category.transform.localScale = Vector3.one;
		}

		public void SelectElement() {
            // Every obscuring overlay is cleared first, so only the one chosen below stays shown.
            obscure_number.SetActive(false);
			obscure_symbol.SetActive(false);
			obscure_weight.SetActive(false);
			obscure_elname.SetActive(false);

			float r = Random.Range (0f, 1f);
			// Squaring skews the pick toward low atomic numbers: r = 0.5 becomes 0.25, giving
			// index (int)(0.25 × 118) + 1 = 30.
			r *= r;
            Debug.Log("getting element " + (r*118f + 1));
            selectedElement = MainController.i.allE[(int)(r * 118) + 1];

			element_number.text = string.Empty + selectedElement.number;
			element_symbol.text = string.Empty + selectedElement.symbol;
			element_weight.text = string.Empty + selectedElement.atomicMass_Str;
			element_elname.text = string.Empty + selectedElement.name;

			Element otherElement1 = selectedElement;
			Element otherElement2 = selectedElement;
			Element otherElement3 = selectedElement;

			// Distractors are drawn uniformly and redrawn until all four elements differ.
			while (otherElement1 == selectedElement) {
				otherElement1 = MainController.i.allE[(int)(Random.Range(0f, 1f) * 118) + 1];
			}
			while (otherElement2 == selectedElement || otherElement2 == otherElement1) {
				otherElement2 = MainController.i.allE[(int)(Random.Range(0f, 1f) * 118) + 1];
			}
			while (otherElement3 == selectedElement || otherElement3 == otherElement1 || otherElement3 == otherElement2) {
				otherElement3 = MainController.i.allE[(int)(Random.Range(0f, 1f) * 118) + 1];
			}

			List<string> choices = new List<string>();

			// Random.Range on ints excludes the maximum, so this picks one of the cases 0 to 3;
			// the correct answer is always added first.
			switch (Random.Range(0,4)) {
			case 0: //Number
                element_number.text = string.Empty;
                obscure_number.SetActive(true);
				choices.Add(string.Empty + selectedElement.number);
				choices.Add(string.Empty + otherElement1.number);
				choices.Add(string.Empty + otherElement2.number);
				choices.Add(string.Empty + otherElement3.number);
				category.text = LanguageAssets.GetText("Element_Number");
				correctChoice = string.Empty + selectedElement.number;
				break;
				
			case 1: //Symbol
				element_symbol.text = string.Empty;
				obscure_symbol.SetActive(true);
				choices.Add(selectedElement.symbol);
				choices.Add(otherElement1.symbol);
				choices.Add(otherElement2.symbol);
				choices.Add(otherElement3.symbol);
				category.text = LanguageAssets.GetText("Element_Symbol");
				correctChoice = selectedElement.symbol;
				break;
				
			case 2: //Weight
				element_weight.text = string.Empty;
				obscure_weight.SetActive(true);
				choices.Add(selectedElement.atomicMass_Str);
				choices.Add(otherElement1.atomicMass_Str);
				choices.Add(otherElement2.atomicMass_Str);
				choices.Add(otherElement3.atomicMass_Str);
				category.text = LanguageAssets.GetText("Atomic_Mass");
				correctChoice = selectedElement.atomicMass_Str;
				break;
				
			case 3: //Name
				element_elname.text = string.Empty;
				obscure_elname.SetActive(true);
				choices.Add(LanguageAssets.GetText(selectedElement.name));
				choices.Add(LanguageAssets.GetText(otherElement1.name));
				choices.Add(LanguageAssets.GetText(otherElement2.name));
				choices.Add(LanguageAssets.GetText(otherElement3.name));
				category.text = LanguageAssets.GetText("Element_Name");
				// Names are compared as localized text, the same form shown on the buttons.
				correctChoice = LanguageAssets.GetText(selectedElement.name);
				break;
			}

			// Shuffles by drawing a random index from the shrinking list. For example, picks 2, 0,
			// 1 from [c, o1, o2, o3] give o2, c, o3, o1.
			string[] finalChoices = new string[4];
            int whichChoice = Random.Range(0, 4);
			finalChoices[0] = choices[whichChoice];
			choices.RemoveAt(whichChoice);
			whichChoice = Random.Range(0, 3);
			finalChoices[1] = choices[whichChoice];
			choices.RemoveAt(whichChoice);
			whichChoice = Random.Range(0, 2);
			finalChoices[2] = choices[whichChoice];
			choices.RemoveAt(whichChoice);
			finalChoices[3] = choices[0];

			choice1.text = finalChoices[0];
			choice2.text = finalChoices[1];
			choice3.text = finalChoices[2];
			choice4.text = finalChoices[3];

			StartCoroutine(PulseCategoryLabel());
		}

		private void SelectChoice(string choice) {
			totalQuestions++;
			// Stopping the previous mark fade keeps a quick second answer from fading out the mark
			// it just showed.
			if (routine != null) {
				StopCoroutine(routine);
			}

			if (choice == correctChoice) {
				totalCorrect ++;
				routine = StartCoroutine(AnimateMark(mark_check));
				NGUITools.PlaySound(winClip);
				winSystem.Play();
			}
			else {
				routine = StartCoroutine(AnimateMark(mark_ehks));
				NGUITools.PlaySound(loseClip);
			}

			// The score shows as correct / asked; ResetCounter writes 0/0 and hides the reset
			// button until the next answer.
			scoreLabel.text = string.Format("{0} / {1}", totalCorrect, totalQuestions);
			ResetButton.SetActive(true);
			SelectElement();
		}

		public void SelectChoice1() {
			SelectChoice(choice1.text);
		}
		public void SelectChoice2() {
			SelectChoice(choice2.text);
		}
		public void SelectChoice3() {
			SelectChoice(choice3.text);
		}
		public void SelectChoice4() {
			SelectChoice(choice4.text);
		}
	}
}
