/*
 * Builds an animated pie chart of a molecule's composition. SetMoleculeMol destroys the previous
 * slices, legend thumbnails and labels. It then fills the parallel lists elements, percentile and
 * colors, with one entry per slice. Each element gets a legend dot and label and a filled sprite
 * rotated to start where the previous slice ended. TweenInElements then empties everything and
 * regrows it: the slices grow in order over three seconds, and then each legend entry fades in
 * over half a second. The isTweening flag blocks the debug force trigger while an animation runs
 * and lets a new molecule cancel an animation still in progress.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PeriodicTable {
	public class BreakdownTable : MonoBehaviour {

		public AudioClip graphBuildAudio;
		public AudioClip elementSelectAudio;
		public GameObject square;
		/// <summary>
		/// Pie slices. These are kept separate from circleThumbs, the small legend dots, so both
		/// can be destroyed and animated independently.
		/// </summary>
		List<UIFilledSprite> circles = new List<UIFilledSprite>();
		public UIFilledSprite circleBase;
		void Awake() {
			circleBase.enabled = false;
		}

		public UILabel labeler;

		List<String> elements = new List<string>();
		List<float> percentile = new List<float>();
		List<Color> colors = new List<Color>();
		List<UIFilledSprite> circleThumbs = new List<UIFilledSprite>();
		List<UILabel> legendLabels = new List<UILabel>();
		Molecule mol;

		public bool force;
		bool isTweening;
		void Update() {
			if (force && !isTweening) {
				// Debug trigger: picks one of the first 300 molecules at random when the inspector
				// flag is set and no animation is running.
				SetMoleculeMol(MainController.i.allM[UnityEngine.Random.Range(0,300)]);
				force = false;
			}
		}

		int c;

	    public void SetMoleculeMol(Molecule m) {
	    	// Resetting the counter makes every chart start its colour sequence at red.
	    	c=0;
	    	mol = m;
	    	float molarMass = mol.GetMolarMass();
	    	foreach (UIFilledSprite g in circles) {
	    		Destroy(g.gameObject);
	    	}
	    	foreach (UIFilledSprite s in circleThumbs) {
	    		Destroy(s.gameObject);
	    	}
	    	foreach (UILabel l in legendLabels) {
	    		Destroy(l.gameObject);
	    	}
	    	circles.Clear();
	    	percentile.Clear();
	    	colors.Clear();
	    	elements.Clear();
	    	circleThumbs.Clear();
	    	legendLabels.Clear();

	    	if (mol.name == "Bacon") {
	    		EasterEggPopup.ShowPopup("BaCoN");
	    		//Make specially delicious percentiles.
	    		float used = 1f; 
	    		// Cumulative share already handed out. Each draw is capped, so the running total
	    		// stays within 0.2, 0.4, 0.6 and 0.8 in turn. The last entry takes 1 − b, so the
	    		// shares always sum to exactly 1.
	    		float b = 0;

	    		elements.Add("D"); used = UnityEngine.Random.Range(0, 2f/10f-b); percentile.Add(used); b+=used; colors.Add(GetNextColor());
	    		elements.Add("E"); used = UnityEngine.Random.Range(0, 4f/10f-b); percentile.Add(used); b+=used; colors.Add(GetNextColor());
	    		elements.Add("L"); used = UnityEngine.Random.Range(0, 6f/10f-b); percentile.Add(used); b+=used; colors.Add(GetNextColor());
	    		elements.Add("I"); used = UnityEngine.Random.Range(0, 8f/10f-b); percentile.Add(used); b+=used; colors.Add(GetNextColor());
	    		elements.Add("C"); used = UnityEngine.Random.Range(0, 1f-b); percentile.Add(used); b+=used; colors.Add(GetNextColor());
	    		elements.Add("I"); used = UnityEngine.Random.Range(0, 1f-b); percentile.Add(used); b+=used; colors.Add(GetNextColor());
	    		elements.Add("O"); used = UnityEngine.Random.Range(0, 1f-b); percentile.Add(used); b+=used; colors.Add(GetNextColor());
	    		elements.Add("U"); used = UnityEngine.Random.Range(0, 1f-b); percentile.Add(used); b+=used; colors.Add(GetNextColor());
	    		elements.Add("S"); used = (1f-b); percentile.Add(used); b+=used; colors.Add(GetNextColor());
	    	}
	    	else {
		    	foreach (String s in mol.ElementList) {
		    		elements.Add(s);
		    	}

		    	for (int i = 0; i < elements.Count; i++) {
		    		colors.Add(GetNextColor());
		    		// Mass fraction of the element. For water with molar mass 18.015, hydrogen is
		    		// 2 × 1.008 / 18.015 ≈ 0.112 and oxygen is 15.999 / 18.015 ≈ 0.888.
		    		percentile.Add((mol.Contents[elements[i]])*Elements.ElementBySymbol(elements[i]).atomicMass/molarMass);
		    	}
		    }

	    	//Find where the circles should be
	    	float circleMetric = circleBase.width;
	    	// Legend dot size is one-eighth of the base circle width.
	    	float size = Mathf.Min(circleMetric/8f);

	    	for (int i = 0; i < elements.Count; i++) {
	    		UIFilledSprite circle = Instantiate(circleBase);
	    		circle.transform.parent = transform;
	    		circle.transform.localScale = new Vector3(1,1,1);
	    		circle.width = (int) size;
	    		circle.height = (int) size;
	    		// The legend is a column to the right of the pie. With a base width of 400, the
	    		// size is 50, so the dots sit at x = 250 and y = 175, 125, 75 and so on.
	    		circle.transform.localPosition = Vector3.right*(circleMetric*1/2+size) + Vector3.up*(circleMetric*1/2-size*(i+1/2f));
	    		circle.color = colors[i];
	    		circle.enabled = true;
	    		circleThumbs.Add(circle);

				UILabel label = Instantiate(labeler);
				label.GetComponent<LanguageLabel>().enabled = false;
				label.text = elements[i]+String.Format(" {0:#0.#}%", percentile[i]*100);
				label.transform.parent = transform;
				label.width = 90; label.height = 25;
				label.transform.localScale = new Vector3(1,1,1);
				// Each label sits 40 units beyond its dot's width, to the right of the dot.
				label.transform.localPosition = circle.transform.localPosition+Vector3.right*(size+40);
				label.enabled = true;
				label.pivot = UILabel.Pivot.Left;
				legendLabels.Add(label);
	    	}

	    	UIFilledSprite start = Instantiate(circleBase);
	    	start.transform.parent = transform;
	    	// percentile[0] is read here, so the molecule must supply at least one element. Slices
	    	// are all placed at the parent's origin.
	    	Vector3 point = Quaternion.AngleAxis(percentile[0]*360/2, start.transform.forward)*start.transform.up;
	    	start.transform.localPosition = point*0;
	    	start.transform.localRotation = Quaternion.identity;
	    	start.transform.localScale = circleBase.transform.localScale;
	    	start.fillAmount = percentile[0];
	    	start.color = colors[0];
	    	start.enabled = true;
	    	circles.Add(start);

	    	float current = start.fillAmount;
	    	for (int i = 1; i < elements.Count; i++) {
	    		start = Instantiate(circleBase);
	    		start.transform.parent = transform;
	    		// Each slice is rotated by its starting point on the circle, which is the sum of
	    		// the slices before it. With shares of 0.25 and 0.75, the second slice is turned
	    		// 360 × (0.25 − 1) = −270 degrees.
	    		start.transform.localRotation = Quaternion.Euler(0,0,360*(current-1));
	    		point = Quaternion.AngleAxis(percentile[i]*360/2,start.transform.forward)*start.transform.up;
    			current += percentile[i];
    			start.transform.localScale = circleBase.transform.localScale;
	    		start.transform.localPosition = point*0;
	    		start.fillAmount = percentile[i];
    			start.color = colors[i];
    			start.enabled = true;
    			circles.Add(start);
	    	}
	    	if (isTweening) {
	    		// Stops the animation for the previous molecule, so it cannot keep driving sprites
	    		// that were just destroyed.
	    		StopAllCoroutines();
	    	}
	    	StartCoroutine(TweenInElements());
	    }

	    IEnumerator TweenInElements() {
	    	isTweening = true;
	    	for (int i = 0; i < elements.Count; i++) {
	    		circles[i].fillAmount = 0;
	    		circleThumbs[i].fillAmount = 0;
	    		legendLabels[i].alpha = 0;
	    	}

	    	// Waits one frame after zeroing, so the empty chart is drawn before the growth starts.
	    	yield return null;
	    	float startTime = Time.realtimeSinceStartup;
	    	int mc = 0;

	    	NGUITools.PlaySound(graphBuildAudio);
	    	while (Time.realtimeSinceStartup < startTime+3f) {
	    		float percPasssed = (Time.realtimeSinceStartup - startTime)/(3f);
	    		float tPerc = 0;
	    		for (int i= 0; i < elements.Count; i++) {
	    			
	    			// percPasssed is the elapsed share of three seconds, and tPerc is where slice
	    			// i starts. A slice is full once time passes its end, and partial otherwise.
	    			// With shares of 0.25 and 0.75, at 1.5 s the first slice is full and the
	    			// second is at 0.25. mc ensures each slice plays the sound once, on
	    			// completion.
	    			if (percPasssed > tPerc+percentile[i]) {
	    				if (i == mc) {
	    					NGUITools.PlaySound(graphBuildAudio);
	    					mc = i+1;
	    				}
			    		circles[i].fillAmount = percentile[i];
			    	}
			    	else {
			    		circles[i].fillAmount = (percPasssed - tPerc);
			    	}
			    	tPerc += percentile[i];

	    		}

	    		yield return null;
	    	}
	    	// The loop ends when time reaches one, before the last slice reaches its end, so the
	    	// last slice is set to its full value here.
	    	circles[circles.Count-1].fillAmount = percentile[circles.Count-1];

	    	yield return null;
	    	for (int i = 0; i < elements.Count; i++) {
	    		startTime = Time.realtimeSinceStartup;
	    		NGUITools.PlaySound(graphBuildAudio);
	    		while (Time.realtimeSinceStartup < startTime+.5f) {
	    			// Each legend entry takes half a second: elapsed time × 2 goes from 0 to 1.
	    			float percPasssed = (Time.realtimeSinceStartup - startTime)*2;
	    			circleThumbs[i].fillAmount = percPasssed;
	    			legendLabels[i].alpha = percPasssed;
	    			yield return null;
	    		}
	    		circleThumbs[i].fillAmount = 1;
	    		legendLabels[i].alpha = 1;
	    	}
	    	yield return null;
	    	isTweening = false;
	    }

	    Color GetNextColor() {
	    	// The first nine colours are fixed: primaries, then secondaries, then pastels. Every
	    	// later call returns a random light colour with each channel between 0.5 and 1.
	    	switch (c++) {
	    		case 0:
	    		return new Color(1,.0f, .0f);
	    		case 1:
	    		return new Color(0,1,0);
	    		case 2:
	    		return new Color(0,0,1);
	    		case 3:
	    		return new Color(1,1,0);
	    		case 4:
	    		return new Color(0,1,1);
	    		case 5:
	    		return new Color(1,0,1);
	    		case 6:
	    		return new Color(1f,.5f, .5f);
	    		case 7:
	    		return new Color(.5f,1,.5f);
	    		case 8:
	    		return new Color(.5f,.5f,1);
	    		default:
	    		return new Color(UnityEngine.Random.Range(.5f,1),UnityEngine.Random.Range(.5f,1),UnityEngine.Random.Range(.5f,1));
	    	}
	    }
	}
}
