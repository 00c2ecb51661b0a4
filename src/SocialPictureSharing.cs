/*
 * Captures the game view with a watermark into a texture, shows it as a preview with share
 * buttons, and saves it to the Android gallery on request. Awake publishes the single instance
 * that other scripts call. CaptureScreenshotShowPrompt runs the capture, which also sets filePath.
 * SaveLocal writes the previewed texture to that path, so a capture has to come first. HandlePost
 * and ClosePrompt switch the pending and success overlays.
 */
using System.IO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Prime31;

public class SocialPictureSharing : MonoBehaviour {

	public static SocialPictureSharing instance;

	public string screenShotPrefix = "Screenshot";
	public string facebookFlavorText = "TAKEN WITH GENERICPOPARTITLE3D";

	private int ssIndex;

	private string fileName, filePath;
	public UIRoot uiRoot;

	public GameObject screenshotPreviewObject;
	public UITexture screenshotPreviewObjectTex;
	public GameObject  screenshotBorder;
	public GameObject buttonFunctions;
	public GameObject saveSuccessful;
	public GameObject savePending;

	public AudioClip shutterSound;

	public Texture watermark;
	public GameObject whiteFlash;

	private Texture2D tex2D;

	void Awake () {
		instance = this;

		// One texture at the startup screen size is created here and overwritten by every capture.
		tex2D = new Texture2D (Screen.width, Screen.height);
	}

	public void CaptureScreenshotShowPrompt () {
		StartCoroutine (ProcessScreenshot ());
	}

	public void SaveLocal(){
		StartCoroutine (SaveLocalCo ());
	}

	IEnumerator SaveLocalCo(){

		savePending.SetActive (true);

		// Waiting one frame lets the pending overlay draw before the blocking encode and file
		// write.
		yield return null;

		File.WriteAllBytes(filePath, (screenshotPreviewObjectTex.mainTexture as Texture2D).EncodeToPNG());
		if (File.Exists (filePath)) {

			// The gallery copy is made only when the write left a file at filePath.
			EtceteraAndroid.saveImageToGallery (filePath, "DressDesignAR Princess");
	
		}

		yield return null;

		savePending.SetActive (false);
		saveSuccessful.SetActive (true);
	}

	public void SaveFacebook(){
	}

	public void HandlePost (string message, object result) {
		savePending.SetActive (false);
		saveSuccessful.SetActive (true);
	}

	public void ClosePrompt(){
		buttonFunctions.SetActive (false);
		savePending.SetActive (false);
		saveSuccessful.SetActive (false);
	}

	IEnumerator ProcessScreenshot () {
		NGUITools.PlaySound(shutterSound);
		
		//Cosmetic reasons (screen flashes a bit on a shutter press)
		if (whiteFlash != null) {
			whiteFlash.SetActive (true);
		}

		yield return null;

		fileName = string.Format ("Princess.png", ssIndex);
		filePath = Application.persistentDataPath + "/" + fileName;

		Debug.Log ("Waiting for save...");

		if (File.Exists (filePath)) {
			File.Delete (filePath);
		}

		Camera uiCam = UICamera.mainCamera;
		// The NGUI camera is switched off so the interface is left out of the capture. It is
		// turned back on after the pixels are read.
		uiCam.enabled = false;

		// The watermark occupies a 128×76 rectangle at the far edge of the screen. On a 1920-wide
		// screen it spans x 1792 to 1920.
		Rect drawPosition = new Rect(Screen.width-128, Screen.height-76,128,76);
		// Waiting for the end of the frame makes rendering finish before the framebuffer is read
		// back.
		yield return new WaitForEndOfFrame();

		Graphics.DrawTexture(drawPosition,watermark);

		// The whole screen is copied into tex2D at origin 0,0. Apply then uploads the pixels so
		// the preview can show them.
		tex2D.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		tex2D.Apply();

		uiCam.enabled = true;

		yield return null;

		Debug.Log ("Loading");

		// The preview shows tex2D itself, which is the same texture that SaveLocal later encodes.
		screenshotPreviewObjectTex.mainTexture = tex2D;
		screenshotBorder.active = true;
		screenshotPreviewObject.active = true;

		if (buttonFunctions != null) {
			buttonFunctions.SetActive (true);
		}
	}
}
