/*
 * Drives the tracking guide overlay. Each frame, Update retires the code prompt after tracking has
 * run for a while, then UpdateBorders and UpdateLaserPointer run. UpdateBorders reads the compound
 * and element controllers and the known tracker count to pick a numbered hint state, set the
 * localized hint text and flash it, and move the four corner borders between a framed layout and
 * an off-screen layout. UpdateLaserPointer mirrors the laser pointer's focus progress in a fill
 * bar and shows the target's texture in a preview. The isShowing and manualMode flags are shared
 * by these methods, so each transition runs only once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace PeriodicTable {
	public class AlignAssistant : MonoBehaviour {

		/// <summary>
		/// Half-extents of the framed layout: when shown, the corners sit at (±240, ±190) in local
		/// space.
		/// </summary>
		private float borderWidth = 240;
		private float borderHeight = 190;
		/// <summary>
		/// True while the frame is on screen. Hint text is rewritten only while this is false.
		/// </summary>
		public bool isShowing = true;

		public GameObject Border_TL;
		public GameObject Border_TR;
		public GameObject Border_BL;
		public GameObject Border_BR;
		public UITexture fadeTexture;
		public UITexture fadeTexture2;
		public UILabel infoLabel;

		public GameObject MainMenuPanel;

		/// <summary>
		/// Captured in Start, so FlashTextIE always scales relative to the label's authored size
		/// and never builds on a scale left from an earlier flash.
		/// </summary>
		private Vector3 startScale;

	    // Use this for initialization
	    void Start() {
	    	startScale = infoLabel.transform.localScale;
	    }

	    public void DenyCodePrompt() {
	    	Application.Quit();
	    }

		public GameObject laserPointerAssistant;
	    public UISprite laserPointerFillBar;
	    public Texture2D naTexture;

	    public UITexture focusIcon;
	    public UITexture previewRender;

		public GameObject theTable;
		public float timeSpentTracking = 0;
		public GameObject codePrompt;
	    void Update () {
	    	// When neither controller is active the prompt is only hidden. When one is active and
	    	// a tracker is known, the time counts toward removing it.
	    	if (!MainController.i.GetComponent<ElementController>().enabled && !MainController.i.GetComponent<CompoundController>().enabled) {
	    		if (codePrompt != null && codePrompt.activeSelf) {
	    			codePrompt.SetActive(false);
	    		}
	    	}
	    	else if (codePrompt != null && MainController.knownTrackers != null && MainController.knownTrackers.Count > 0) {
	    		timeSpentTracking += Time.deltaTime;
	    		// After more than 30 seconds of tracking, the prompt is destroyed and nulled. Both
	    		// branches then skip it for the rest of the session.
	    		if (timeSpentTracking > 30) {
	    			GameObject.Destroy(codePrompt);
	    			codePrompt = null;
	    		}
	    	}
	        UpdateBorders();
	        UpdateLaserPointer();
	    }

	    void SetTexture(Texture texture) {
	    	// Skips the assignment when the texture is unchanged, so calling this every frame
	    	// leaves the preview texture alone.
	    	if (previewRender.mainTexture == texture) {
	    		return;
	    	}
	    	previewRender.mainTexture = texture;
	    }

	    void UpdateLaserPointer() {
	    	// With laser mode off or no tracker known, the assistant panel is hidden and the bar
	    	// and preview are reset to the empty state.
	    	if (!LaserPointer.isLaser || MainController.knownTrackers.Count == 0) {
	    		if (laserPointerAssistant.activeSelf) {
	    			laserPointerAssistant.SetActive(false);
	    		}
	    		laserPointerFillBar.fillAmount = 0;
	    		this.SetTexture(naTexture);
	    		return;
	    	}
	    	else {
	    		if (!laserPointerAssistant.activeSelf) {
	    			laserPointerAssistant.SetActive(true);
	    		}

	    		// Nothing selected, or only the background image, counts as no target.
	    		if (LaserPointer.i.selectedObject == null || LaserPointer.i.selectedObject.name == "BGImage") {
	    			laserPointerFillBar.fillAmount = 0;
	    			SetTexture(naTexture);
	    			return;
	    		}

	    		// The legend background is a valid target only while the element controller exists
	    		// and is enabled. Otherwise it is treated as no target.
	    		if (LaserPointer.i.selectedObject.name == "legendbg") {
	    			if (!ElementController.i || !ElementController.i.enabled) {
	    				laserPointerFillBar.fillAmount = 0;
	    				SetTexture(naTexture);
	    				return;
	    			}
	    		}

	    		// Progress toward focus: with timePassed 0.5 and timeToFocus 2, the bar is a
	    		// quarter full.
	    		laserPointerFillBar.fillAmount = LaserPointer.i.timePassed / LaserPointer.timeToFocus;

	    		// Targets without a Renderer have no texture to preview, so the bar is cleared
	    		// even though an object is selected.
	    		if (LaserPointer.i.selectedObject.GetComponent<Renderer>() != null) {
	    			SetTexture(LaserPointer.i.selectedObject.GetComponent<Renderer>().material.mainTexture);
	    		}
	    		else {
	    			laserPointerFillBar.fillAmount = 0;
	    			SetTexture(naTexture);
	    		}
	    	}
	    }

	    void FlashText() {
	    	// Stopping by name first restarts the flash from full size when it is triggered again
	    	// mid-animation.
	    	StopCoroutine("FlashTextIE");
	    	StartCoroutine("FlashTextIE");
	    }

	    IEnumerator FlashTextIE() {
	    	float growthAmount = 0.2f;
	    	// Real time is used, so the flash still plays when the time scale is zero.
	    	float startTime = Time.realtimeSinceStartup;
	    	float toElapse = 0.5f;

	    	infoLabel.transform.localScale = startScale * (1+growthAmount);

	    	while (Time.realtimeSinceStartup - startTime < toElapse) {
	    		float ratioElapsed = (Time.realtimeSinceStartup - startTime) / toElapse;

	    		// The colour blends from yellow to white and the scale shrinks from 1.2x to 1x
	    		// over half a second. At 0.25 s, ratioElapsed is 0.5, so the colour is half yellow
	    		// and half white and the scale is 1 + (0.2 − 0.1) = 1.1.
	    		infoLabel.color = (Color.white * ratioElapsed) + (Color.yellow * (1-ratioElapsed));
	    		ratioElapsed *= growthAmount;
	    		infoLabel.transform.localScale = startScale * (1 + (growthAmount - ratioElapsed));

	    		yield return null;
	    	}

	    	// Snaps to the exact end values, because the loop exits on a frame that may fall short
	    	// of them.
	    	infoLabel.color = Color.white;
	    	infoLabel.transform.localScale = startScale;
	    }

	    /// <summary>
	    /// Hint states: 1 is an empty compound, 2 is a compound with pending next entries, 3 is a
	    /// single element with nothing pending, 4 is any other compound, 5 is element mode, 6 means
	    /// the frame was hidden on tracking, and 7 means the frame was shown when tracking was
	    /// lost.
	    /// </summary>
	    public int state;
	    public bool manualMode = false;

		void UpdateBorders() {
	        // While the main menu is open the hint is cleared and the frame is hidden once. The
	        // rest of the method is skipped.
	        if (MainMenuPanel.activeSelf) {
	            infoLabel.text = String.Empty;

	            if (isShowing) {
	                HideBorderInstant();
	                isShowing = false;
	            }

	            return;
	        }

			bool isCompound = (CompoundController.i != null && CompoundController.i.enabled == true);
			bool isComposite = (ElementController.i != null && ElementController.i.enabled == true);

			if (!isShowing) {
			    // Compound mode is checked before element mode, so it wins if both controllers are
			    // enabled.
			    if (isCompound) {
			    	if (CompoundController.i.mMole.ElementList.Count == 0) {
			    		// FlashText fires only when the state changes, so a hint flashes once on
			    		// entry instead of every frame.
			    		if (state != 1) FlashText();
			    		state = 1;
			    		infoLabel.text = LanguageAssets.GetText("align_0");
			    		if (LaserPointer.isLaser) {
			    			infoLabel.text = LanguageAssets.GetText("align_1");
			    		}
			    	}
			    	else if (CompoundController.i.next.Count > 0) {
			    		if (state != 2) FlashText();
			    		 state = 2;
			    		infoLabel.text = LanguageAssets.GetText("align_2");
			    		if (LaserPointer.isLaser) {
			    			infoLabel.text = LanguageAssets.GetText("align_3");
			    		}
			    	}
			    	else if (CompoundController.i.next.Count == 0 && CompoundController.i.mMole.ElementList.Count == 1) {
			    		if (state != 3) FlashText();
			    		state = 3;
			    		infoLabel.text = LanguageAssets.GetText("align_4");
			    	}
			    	else {
			    		if (state !=4) FlashText();
			    		state = 4;
			    		infoLabel.text = LanguageAssets.GetText("align_5");
			    	}
			    }
			    else if (isComposite){
			    	if (state != 5) FlashText();
			    	state = 5;
			    	infoLabel.text = LanguageAssets.GetText("align_6");
			    	if (LaserPointer.isLaser) {
			    		infoLabel.text = LanguageAssets.GetText("align_7");
			    	}
			    }
			}

	        if (MainController.cameraMode == MainController.CameraMode.ManualCamera) {
	            // On the first frame of manual camera mode the frame is hidden and the table is
	            // forced visible. The tracker-driven logic below is then bypassed.
	            if (!manualMode) {
	                HideBorderInstant();
	                isShowing = false;
	                manualMode = true;
	            }
	            if (!theTable.active) theTable.SetActive(true);
	        }
	        else {
	            manualMode = false;
	        }

	        if (!manualMode) {
		   		if (isCompound || isComposite) {
		    		// The frame is showing and a tracker appears: the frame and hint are hidden
		    		// and the table is shown.
		    		if (isShowing && MainController.knownTrackers.Count > 0) {
		    			state = 6;
				    	HideBorderInstant();
				    	isShowing = false;
				    	infoLabel.text = String.Empty;
				    	theTable.SetActive(true);
				    }

	    			// The frame is hidden and every tracker is lost: the frame is shown and the
	    			// table is hidden. The hint is then left alone until the frame hides again.
	    			if (!isShowing && MainController.knownTrackers.Count == 0) {
	    				state = 7;
				    	isShowing = true;
				    	ShowBorderInstant();
				    	theTable.SetActive(false);
				    }
		    	}
		    }


		}

		void HideBorderInstant() {
			// Stops iTween animations on this object and its children, so a running tween cannot
			// move the borders after they are placed.
			iTween.Stop(gameObject, true);
			// Each corner is pushed outward along one axis. With the defaults, TL goes to (−720,
			// 190), TR to (240, 380), BL to (−240, −380) and BR to (720, −190).
			Border_TL.transform.localPosition = new Vector3(-borderWidth*3, borderHeight, 0);
			Border_TR.transform.localPosition = new Vector3(borderWidth, borderHeight*2, 0);
			Border_BL.transform.localPosition = new Vector3(-borderWidth, -borderHeight*2, 0);
			Border_BR.transform.localPosition = new Vector3(borderWidth*3, -borderHeight, 0);
			fadeTexture.alpha = 0;
			fadeTexture2.alpha = 0;
			focusIcon.alpha = 0;
		}

		void ShowBorderInstant() {
			iTween.Stop(gameObject, true);
			Border_TL.transform.localPosition = new Vector3(-borderWidth, borderHeight, 0);
			Border_TR.transform.localPosition = new Vector3(borderWidth, borderHeight, 0);
			Border_BL.transform.localPosition = new Vector3(-borderWidth, -borderHeight, 0);
			Border_BR.transform.localPosition = new Vector3(borderWidth, -borderHeight, 0);
			fadeTexture.alpha = 1f;
			fadeTexture2.alpha = 1f;
			focusIcon.alpha = 1f;
		}

		void TweenOutBorder() {
			iTween.Stop(gameObject, true);
			iTween.MoveTo(Border_TL, iTween.Hash("position", new Vector3(-borderWidth*3, borderHeight, 0), "islocal", true));
			iTween.MoveTo(Border_TR, iTween.Hash("position", new Vector3(borderWidth, borderHeight*2, 0), "islocal", true));
			iTween.MoveTo(Border_BL, iTween.Hash("position", new Vector3(-borderWidth, -borderHeight*2, 0), "islocal", true));
			iTween.MoveTo(Border_BR, iTween.Hash("position", new Vector3(borderWidth*3, -borderHeight, 0), "islocal", true));
			// The fade goes from 0.75 down to 0. TweenFade receives each value and applies it to
			// both fade textures and the focus icon.
			iTween.ValueTo(gameObject, iTween.Hash("from", 0.75f, "to", 0, "onupdate", "TweenFade"));
		}

		void TweenFade(float val) {
			fadeTexture.alpha = val;
			fadeTexture2.alpha = val;
			focusIcon.alpha = val;
		}

		void TweenInBorder() {
			iTween.Stop(gameObject, true);
			// isShowing is set at the start, before the tweens finish, so UpdateBorders treats the
			// frame as shown immediately.
			isShowing = true;
			iTween.MoveTo(Border_TL, iTween.Hash("position", new Vector3(-borderWidth, borderHeight, 0), "islocal", true));
			iTween.MoveTo(Border_TR, iTween.Hash("position", new Vector3(borderWidth, borderHeight, 0), "islocal", true));
			iTween.MoveTo(Border_BL, iTween.Hash("position", new Vector3(-borderWidth, -borderHeight, 0), "islocal", true));
			iTween.MoveTo(Border_BR, iTween.Hash("position", new Vector3(borderWidth, -borderHeight, 0), "islocal", true));
			iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", .75f, "onupdate", "TweenFade"));
			infoLabel.text = LanguageAssets.GetText("align_8");
		}
	}
}
