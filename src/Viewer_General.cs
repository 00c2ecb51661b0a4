/*
 * Shows one NodeData item in a viewer panel: a spawned 3D model or its platter, a localized title
 * and fun-fact text, and voiceover clips, with drag to rotate and pinch to scale. SetInfo or
 * SetInfoAlreadyOpen stores the item in stats, fills the description, starts a coroutine that
 * replaces the children of modelParent and platterParent, picks the model or platter view, and
 * loads the audio clips. OpenViewer and CloseViewer run TweenViewer, which is guarded by
 * isTweening. Opening subscribes to FingerGestures events; closing unsubscribes, destroys the
 * spawned objects and unloads unused assets. stats must be set before SetModel or SetPlatter runs,
 * because both read stats.objectName.
 */
using UnityEngine;
using System.Collections;

public class Viewer_General : MonoBehaviour {
	private GameObject viewerToggler;
	public GameObject nonViewerUI;
	public UIScrollView scrollView;
	public UILabel label_TitleText;
	public UILabel label_DescriptionText;
	public AudioSource titleAudio;
	public AudioSource descriptionAudio;
	public GameObject voicoverButton;

	public UIWidget[] backgroundButtonSprites;
	public Color[] backgroundButtonColors;
	private NodeData stats;
	public AnimatePanel animationPanel;
	public Transform viewedObjectParent;
	public Transform platterParent;
	public Transform modelParent;
	private GameObject spawnedModel;
	private GameObject spawnedPlatter;
	public bool loadAssetsWithAssetBundle = true;
	public bool viewerIsActive;
	private bool platterActive;
	public GameObject mainUI;
	public GameObject fullscreenUI;
	public GameObject loadingScreen;
	private PositionByScreen viewedObjectPosition;
	public UIToggle showLabelsToggle;
	public string labelsSearchText = "Labels";
	/// <summary>
	/// Gestures only act left of this fraction of the screen width unless fullscreen is on; on a
	/// 1000 px wide screen a finger must be below x = 575.
	/// </summary>
	private float pinchDragXCutoff = .575f;

	public GameObject[] nonAssetBundlePlatters;
	public GameObject[] nonAssetBundleModels;
	public AudioClip[] nonAssetBundleNameAudio;
	public AudioClip[] nonAssetBundleFunFactAudio;

	public GameObject titleAudioButton;
	public GameObject descriptionAudioButton;
	public GameObject tutorial;
	private AppMusic appMusic;

	private bool labelsEnabled;
	private GameObject labelsObject;
	private bool lastToggleWasModel;
	private bool fullscreenActive;

	// Use this for initialization
	void Awake(){
		// Starts the viewed object at 0.001 scale, so it is effectively invisible until something
		// else changes its scale.
		viewedObjectParent.localScale = Vector3.one * .001f;
		viewedObjectPosition = viewedObjectParent.GetComponent<PositionByScreen>();
		// The first child holds the whole viewer and stays hidden until TweenViewer opens it.
		viewerToggler = transform.GetChild(0).gameObject;
		viewerToggler.SetActive(false);
		loadingScreen.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
		// AppMusic.i is looked up each frame until it is found, so this still works if the
		// singleton is assigned after Awake.
		if(appMusic == null){
			appMusic = AppMusic.i;
		}
		if(descriptionAudio.isPlaying || titleAudio.isPlaying){
			appMusic.DimVolume();
		}else{
			appMusic.RestoreVolume();
		}
	}

	public void SetInfo(NodeData _stats){
		stats = _stats;
		// An empty result from the localization lookup falls back to the raw fun-fact text stored
		// on the node.
		string funFact = LanguageAssets.GetText(stats.funFactKey);
		if(funFact == string.Empty){
			funFact = stats.funFact;
		}
		SetData(funFact, true);
		// Spawning runs as a coroutine and finishes a frame or more later, so SetModel and
		// LoadVoiceoverData run before the new instances exist; they only toggle the parent
		// objects and set clips, so the order still works.
		SpawnViewedObjects();
		SetModel();
		LoadVoiceoverData();
	}

	public void SetInfoAlreadyOpen(NodeData _stats){
		stats = _stats;
		string funFact = LanguageAssets.GetText(stats.funFactKey);
		if(funFact == string.Empty){
			funFact = stats.funFact;
		}
		SetData(funFact, true);
		SpawnViewedObjects();
		// SetPlatter flips platterActive, so it is cleared first; this makes the platter view stay
		// open for the newly chosen item.
		if(platterActive){
			platterActive = false;
			SetPlatter();
		}else{
			SetModel();
		}
		viewedObjectParent.GetComponent<Animation>().Play("BounceIn");
		LoadVoiceoverData();
		PlayObjectName();
	}

	public void ToggleLabels(){
		// UIToggle.current is the NGUI toggle whose change event is running, so this must be
		// called from that callback.
		labelsEnabled = UIToggle.current.value;
		UpdateLabelsToggle();
	}

	void UpdateLabelsToggle(){
		if(labelsObject){
			labelsObject.SetActive(labelsEnabled);
		}
		// Only in the "SeaLife" scene, the labels setting also switches the model's animation
		// between "Pose" and "Idle".
		if(Application.loadedLevelName == "SeaLife" && spawnedModel != null){
			Animation anim = spawnedModel.GetComponentInChildren<Animation>();
			if(anim != null){
				if(labelsEnabled){
					anim.Play("Pose");
				}else{
					anim.Play("Idle");
				}
			}
		}
	}

	private void SpawnViewedObjects(){
		StartCoroutine("SpawningViewedObjects");
	}

	private IEnumerator SpawningViewedObjects(){
		loadingScreen.SetActive(true);
		// Waits one frame so the loading screen is drawn before the synchronous asset loads.
		yield return null;
		foreach(Transform child in modelParent){
			// Destroy is deferred, so the old children still exist during the rest of this frame.
			Destroy(child.gameObject, .01f);
		}
		foreach(Transform child in platterParent){
			Destroy(child.gameObject, .01f);
		}
		GameObject loadedModel = null;
		GameObject loadedPlatter = null;
		if(loadAssetsWithAssetBundle){
			if(AssetBundleReference.i){
				// Asset names are built from the object name with its spaces removed, for example
				// "Sea Turtle" gives "Viewer_Toy_SeaTurtle".
				loadedModel = AssetBundleReference.i.bundle.LoadAsset("Viewer_Toy_" + stats.objectName.Replace(" ", string.Empty)) as GameObject;
				loadedPlatter = AssetBundleReference.i.bundle.LoadAsset("Viewer_Platter_" + stats.objectName.Replace(" ", string.Empty)) as GameObject;
			}else{
				// With no bundle reference, empty GameObjects are used so that the Instantiate
				// calls below have something to copy.
				loadedModel = new GameObject("loadedModel");
				loadedPlatter = new GameObject("loadedPlatter");
			}
		}else{
			// objectIndex indexes the inspector arrays, so the model, platter and audio arrays
			// must follow the same item order.
			loadedModel = nonAssetBundleModels[stats.objectIndex];
			loadedPlatter = nonAssetBundlePlatters[stats.objectIndex];
		}
		spawnedModel = Instantiate(loadedModel);
		spawnedModel.transform.parent = modelParent;
		spawnedModel.transform.ResetTransform();
		// Only a child with this name counts as the labels object; labelsObject becomes null when
		// there is none, and UpdateLabelsToggle checks for that.
		Transform labels = spawnedModel.transform.Find(labelsSearchText);
		labelsObject = labels ? labels.gameObject : null;
		
		spawnedPlatter = Instantiate(loadedPlatter);
		spawnedPlatter.transform.parent = platterParent;
		spawnedPlatter.transform.ResetTransform();
		
		viewedObjectParent.ResetTransform();
		// Applies the same tiny starting scale as Awake after the transform is reset.
		viewedObjectParent.localScale = Vector3.one * .001f;
		UpdateLabelsToggle();
		loadingScreen.SetActive(false);
	}

	private void ToggleModelPlatter(bool _modelOn){
		if(modelParent){
			modelParent.gameObject.SetActive(_modelOn);
		}
		if(platterParent){
			platterParent.gameObject.SetActive(!_modelOn);
		}

		string title = LanguageAssets.GetText(stats.objectName);
		if(title == string.Empty){
			title = stats.objectName;
		}
		label_TitleText.text = title;
		if(_modelOn != lastToggleWasModel){
			lastToggleWasModel = _modelOn;
		}
	}

	/// <summary>
	/// Highlights button 0 (the model button) and always shows the model view with the labels
	/// toggle visible.
	/// </summary>
	public void SetModel(){
		ColorSprites(0);
		platterActive = false;
		ToggleModelPlatter(true);
		showLabelsToggle.gameObject.SetActive(true);
		viewedObjectParent.ResetTransform();
	}

	public void SetPlatter(){
		ColorSprites(1);
		// Calling this again while the platter is showing switches back to the model view. In that
		// case platterActive becomes false, SetModel recolors button 0, and
		// ToggleModelPlatter(true) runs again.
		platterActive = !platterActive;
		if(platterActive){
			showLabelsToggle.gameObject.SetActive(false);
		}else{
			SetModel();
		}
		ToggleModelPlatter(!platterActive);
		viewedObjectParent.ResetTransform();
	}

	private void LoadVoiceoverData(){
		titleAudio.Stop();
		descriptionAudio.Stop();
		titleAudio.clip = null;
		descriptionAudio.clip = null;
		// Clip keys use the suffix "-n" for the name and "-ff" for the fun fact. They are first
		// looked up under "<language>/audio/<subproject>/", and only English falls back to the
		// bundle or the inspector arrays.
		var titleClipKey = stats.objectName.Replace(" ", string.Empty) + "-n";
		var ffClipKey = stats.objectName.Replace(" ", string.Empty) + "-ff";
		var resourcesLanguageFolder = LanguageAssets.currentLanguage + "/audio/" + LanguageAssets.currentSubProject + "/";
		titleAudio.clip = Resources.Load<AudioClip>(resourcesLanguageFolder + titleClipKey);
		descriptionAudio.clip = Resources.Load<AudioClip>(resourcesLanguageFolder + ffClipKey);
		if(titleAudio.clip == null && LanguageAssets.currentLanguage == "English"){
			if(loadAssetsWithAssetBundle){
				if(AssetBundleReference.i){
					titleAudio.clip = AssetBundleReference.i.bundle.LoadAsset(titleClipKey) as AudioClip;
				}
			}else{
				titleAudio.clip = nonAssetBundleNameAudio[stats.objectIndex];
			}
		}
		if(descriptionAudio.clip == null && LanguageAssets.currentLanguage == "English"){
			if(loadAssetsWithAssetBundle){
				if(AssetBundleReference.i){
					descriptionAudio.clip = AssetBundleReference.i.bundle.LoadAsset(ffClipKey) as AudioClip;
				}
			}else{
				descriptionAudio.clip = nonAssetBundleFunFactAudio[stats.objectIndex];
			}
		}

		// A clip converts to a bool through Unity's object check, so each audio button is shown
		// only when its clip loaded.
		titleAudioButton.SetActive(titleAudio.clip);
		descriptionAudioButton.SetActive(descriptionAudio.clip);
	}

	private void SetData(string _data, bool _voiceoverButtonActive){
		// The scroll position is reset again after the label text changes and its collider is
		// resized.
		scrollView.ResetPosition();
		label_DescriptionText.text = _data;
		label_DescriptionText.ResizeCollider();
		scrollView.ResetPosition();
		voicoverButton.SetActive(_voiceoverButtonActive);
	}

	private void ColorSprites(int _index){
		for(int i = 0; i < backgroundButtonSprites.Length; i++){
			// The selected index turns green and every other button gets the color at the same
			// index, so backgroundButtonColors must be at least as long as
			// backgroundButtonSprites.
			backgroundButtonSprites[i].color = (i == _index ? Color.green : backgroundButtonColors[i] );
		}
	}

	public void OpenViewer(){
		// Calls made while a tween is running are ignored.
		if(isTweening){
			return;
		}
		StartCoroutine(TweenViewer(true));
		SetModel();
	}

	public void CloseViewer(){
		if(isTweening){
			return;
		}
		StartCoroutine(TweenViewer(false));
	}

	private bool isTweening;
	private IEnumerator TweenViewer(bool _tweenIn){
		isTweening = true;
		const float tweenTime = .5f;
		float totalTweenTime = tweenTime;
		
		if(_tweenIn){
			nonViewerUI.SetActive(false);
			viewerToggler.SetActive(true);
			viewerIsActive = true;
			viewedObjectParent.GetComponent<Animation>().Play("BounceIn");
			animationPanel.OpenPanel();
			// Waits one frame so the panel's isTweening flag is set before it is polled.
			yield return null;
			while(animationPanel.isTweening){
				yield return null;
			}
			// Gestures are only connected after the panel has finished opening.
			AddListeners();
			PlayObjectName();
			if(tutorial){
				tutorial.SetActive(true);
			}
		}else{
			if(tutorial){
				tutorial.SetActive(false);
			}
			RemoveListeners();
			titleAudio.Stop();
			descriptionAudio.Stop();
			titleAudio.clip = null;
			descriptionAudio.clip = null;
			viewedObjectParent.GetComponent<Animation>().Play("BounceOut");
			animationPanel.ClosePanel();
			yield return null;
			while(animationPanel.isTweening){
				yield return null;
			}
			foreach(Transform child in modelParent){
				Destroy(child.gameObject, .01f);
			}
			foreach(Transform child in platterParent){
				Destroy(child.gameObject, .01f);
			}
			// Waits one more frame after the deferred Destroy calls, then lets Unity unload assets
			// that are no longer referenced.
			yield return null;
			Resources.UnloadUnusedAssets();
			viewerIsActive = false;
			viewerToggler.SetActive(false);
			nonViewerUI.SetActive(true);
		}
		isTweening = false;
	}

	public void FullScreenOn(){
		fullscreenActive = true;
		viewedObjectPosition.positionByX = 0;
		mainUI.SetActive(false);
		fullscreenUI.SetActive(true);
	}

	public void FullScreenOff(){
		fullscreenActive = false;
		viewedObjectPosition.positionByX = -.22f;
		mainUI.SetActive(true);
		fullscreenUI.SetActive(false);
	}

	private void HandleOnFingerDragMove (int fingerIndex, Vector2 fingerPos, Vector2 delta){
		// Rotates around the dominant drag axis, scaled by aspect ratio and frame time. On a 16:9
		// screen, a 10 px horizontal drag at 0.016 s gives 10 × 1.78 × 0.016 × −25 ≈ −7.1° around
		// world up.
		if(fingerPos.x < Screen.width * pinchDragXCutoff || fullscreenActive){
			if(Mathf.Abs(delta.x) > Mathf.Abs(delta.y)){
				viewedObjectParent.Rotate(Vector3.up * ((float)Screen.width/Screen.height) * delta.x * Time.deltaTime * (-25), Space.World);
			}else{
				viewedObjectParent.Rotate(Vector3.left * ((float)Screen.width/Screen.height) * delta.y * Time.deltaTime * (-25), Space.World);
			}
			if(tutorial){
				tutorial.SetActive(false);
			}
		}
	}

	private void HandleOnPinchMove (Vector2 fingerPos1, Vector2 fingerPos2, float delta){
		if(fingerPos1.x < Screen.width * pinchDragXCutoff || fullscreenActive){
			// The scale is clamped to 0.25–2.5 using its x component, and all axes are set
			// together. Because the object starts at 0.001, the first pinch snaps it up to 0.25.
			viewedObjectParent.localScale += Vector3.one * ((float)Screen.width/Screen.height) * delta * Time.deltaTime * .1f;
			if(viewedObjectParent.localScale.x > 2.5f){
				viewedObjectParent.localScale = Vector3.one * 2.5f;
			}else if(viewedObjectParent.localScale.x < .25f){
				viewedObjectParent.localScale = Vector3.one * .25f;
			}
			if(tutorial){
				tutorial.SetActive(false);
			}
		}
	}

	bool listenersActive;
	private void AddListeners(){
		// The flag stops the handlers from being subscribed twice to the static events.
		if(listenersActive){
			return;
		}
		listenersActive = true;
		FingerGestures.OnFingerDragMove += HandleOnFingerDragMove;
		FingerGestures.OnPinchMove += HandleOnPinchMove;
	}

	private void RemoveListeners(){
		if(!listenersActive){
			return;
		}
		listenersActive = false;
		FingerGestures.OnFingerDragMove -= HandleOnFingerDragMove;
		FingerGestures.OnPinchMove -= HandleOnPinchMove;
	}

	void OnDestroy(){
		// Unsubscribes so the static FingerGestures events no longer call into this destroyed
		// component.
		RemoveListeners();
	}

	public void PlayObjectName(){
		titleAudio.Stop();
		descriptionAudio.Stop();
		titleAudio.Play();
	}

	public void PlayFunFactAudio(){
		titleAudio.Stop();
		// The same call starts the fun-fact audio or stops it, depending on whether it is already
		// playing.
		if(descriptionAudio.isPlaying){
			descriptionAudio.Stop();
		}else{
			descriptionAudio.Play();
		}
	}
}
