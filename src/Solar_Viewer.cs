/*
 * Drives a planet viewer. SetInfo or SetInfoAlreadyOpen take a Solar_Stats record, and a coroutine
 * replaces the planet model and the optional satellite model under their parents. The fun-fact,
 * stats or satellite tab then fills the description label, loads English voiceover clips from an
 * asset bundle and switches which parent is visible. OpenViewer and CloseViewer run a coroutine
 * that shows or hides the viewer and waits for the selection panel's tween. The same coroutine
 * subscribes or unsubscribes FingerGestures drag and pinch handlers, which rotate and scale the
 * shown object. isTweening blocks overlapping opens and closes, and satelliteActive,
 * lastToggleWasPlanet and the spawned objects are state shared by several methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Solar_Viewer : MonoBehaviour
{
    /// <summary>
    /// First child of this object, set in Awake. It is active exactly while the viewer is shown,
    /// and TogglePlanetSatellite reads it to decide whether to play the name audio.
    /// </summary>
    private GameObject viewerToggler;

    public GameObject nonViewerUI;

    //Text
    public UIScrollView scrollView;
    public UILabel label_TitleText;
    public UILabel label_DescriptionText;

    //Audio
    public AudioSource titleAudio, descriptionAudio;

    //Buttons
    public GameObject voicoverButton;
    /// <summary>
    /// Indexed by tab, as ColorSprites is called: 0 is fun fact, 1 is stats, 2 is satellite. Awake
    /// needs at least three entries.
    /// </summary>
    public UIWidget[] backgroundButtonSprites;
    /// <summary>
    /// ColorSprites reads one color per sprite, so this needs at least as many entries as
    /// backgroundButtonSprites.
    /// </summary>
    public Color[] backgroundButtonColors;
    public UIWidget[] viewerColoredWidgets;
    /// <summary>
    /// Found in Awake as the UIButton on the parent of the satellite tab's sprite,
    /// backgroundButtonSprites[2].
    /// </summary>
    private UIButton satelliteButton;

    //Planet
    private Solar_Stats stats;
    public AnimatePanel planetSelectionPanel;
    public Transform viewedObjectParent, satelliteParent, planetParent;
    private GameObject spawnedPlanet, spawnedSatellite;
    public bool viewerIsActive;
    /// <summary>
    /// ToggleSatellite flips this flag. Callers that want a fixed end state therefore preset it to
    /// the opposite value first, as OpenViewer and SetInfoAlreadyOpen do.
    /// </summary>
    private bool satelliteActive;

    //Fullscreen stuff
    public GameObject mainUI, fullscreenUI, loadingScreen;
    private PositionByScreen viewedObjectPosition;
    private float pinchDragXCutoff = 0.575f; //Percent of Screen.width where fullscreen input begins

    //Tutorial
    public GameObject tutorial;

    //Toggles
    public UIToggle planetRotationToggle, dayNightToggle;
    public GameObject titleAudioButton, descriptionAudioButton;

    //App Music
    private AppMusic appMusic;

    //Planet Rotation
    private bool planetRotationEnabled;
    /// <summary>
    /// Every RotateOverTime in the current planet's hierarchy. It is rebuilt on each spawn so that
    /// the rotation toggle also reaches nested rotators.
    /// </summary>
    private List<RotateOverTime> planetRotater;

    /// <summary>
    /// The name audio replays only when the shown object changes between planet and satellite. This
    /// flag starts false.
    /// </summary>
    private bool lastToggleWasPlanet;
    private bool isTweening, fullscreenActive, listenersActive;

    private void Awake()
    {
        // The viewed object starts at 1/1000 scale; the spawn coroutine restores this same value
        // after each new model.
        viewedObjectParent.localScale = Vector3.one * 0.001f;
        viewedObjectPosition = viewedObjectParent.GetComponent<PositionByScreen>();

        satelliteButton = backgroundButtonSprites[2].transform.parent.GetComponent<UIButton>();

        viewerToggler = transform.GetChild(0).gameObject;
        viewerToggler.SetActive(false);
        loadingScreen.SetActive(false);
    }

    private void Update()
    {
        // Keeps querying AppMusic.i every frame until it returns an instance, then caches that
        // instance.
        if (!appMusic)
            appMusic = AppMusic.i;

        // Dim or restore is called every frame, not only when playback starts or stops.
        if (descriptionAudio.isPlaying || titleAudio.isPlaying)
            appMusic.DimVolume();
        else
            appMusic.RestoreVolume();
    }

    private void LateUpdate()
    {
        // The buttons hide whenever LoadVoiceoverData left a clip null, for example for a
        // non-English language or a failed load.
        titleAudioButton.SetActive(titleAudio.clip != null);
        descriptionAudioButton.SetActive(descriptionAudio.clip != null);
        // Only the planet's root object is checked for Solar_TextureHolder here, while
        // ToggleDayNight searches the planet's children.
        dayNightToggle.gameObject.SetActive(spawnedPlanet && spawnedPlanet.activeInHierarchy && spawnedPlanet.GetComponent<Solar_TextureHolder>());
    }

    /// <summary>
    /// SetFunFact runs right away, but the spawn coroutine yields a frame first. So the text and
    /// audio change at once and the models are replaced one frame later.
    /// </summary>
    public void SetInfo(Solar_Stats _stats)
    {
        stats = _stats;

        if (string.IsNullOrEmpty(stats.satelliteName))
        {
            satelliteActive = false;
            satelliteButton.isEnabled = false;
        }
        else
        {
            satelliteButton.isEnabled = true;
        }

        SpawnViewedObjects();
        SetFunFact();
    }

    /// <summary>
    /// Same as SetInfo, except that it keeps the satellite tab when it was open and the new stats
    /// have a satellite, and it replays BounceIn and the name audio.
    /// </summary>
    public void SetInfoAlreadyOpen(Solar_Stats _stats)
    {
        stats = _stats;

        if (string.IsNullOrEmpty(stats.satelliteName))
        {
            satelliteActive = false;
            satelliteButton.isEnabled = false;
        }
        else
        {
            satelliteButton.isEnabled = true;
        }

        SpawnViewedObjects();

        // satelliteActive can still be true here only when the new stats have a satellite name,
        // because it was cleared above otherwise.
        if (satelliteActive)
        {
            //Put toggle state in place, but don't set the data or spawn a new object
            satelliteActive = false;
            ToggleSatellite();
        }
        else
        {
            SetFunFact();
        }

        viewedObjectParent.GetComponent<Animation>().Play("BounceIn");
        PlayPlanetName();
    }

    public void TogglePlanetRotation()
    {
        // Rotation is the inverse of the toggle, so a checked toggle stops rotation.
        planetRotationEnabled = !UIToggle.current.value;

        UpdatePlanetRotation();
    }

    private void UpdatePlanetRotation()
    {
        // planetRotater is built in the same coroutine that sets spawnedPlanet, so the planet
        // check also covers the list.
        if (spawnedPlanet)
        {
            foreach (RotateOverTime _rotate in planetRotater)
            {
                _rotate.enabled = planetRotationEnabled;
            }
        }
    }

    public void ToggleDayNight()
    {
        if (spawnedPlanet && spawnedPlanet.GetComponentInChildren<Solar_TextureHolder>())
            spawnedPlanet.GetComponentInChildren<Solar_TextureHolder>().ToggleTexture(dayNightToggle.value);
    }

    private void SpawnViewedObjects()
    {
        StartCoroutine("SpawningViewedObjects");
    }

    IEnumerator SpawningViewedObjects()
    {
        // The single-frame yield lets the loading screen render before the instantiation work
        // starts.
        loadingScreen.SetActive(true);

        yield return null;

        foreach (Transform child in planetParent)
        {
            // Destroy is delayed by 0.01 s, so the old children sit under the parents next to the
            // new ones for a moment.
            Destroy(child.gameObject, 0.01f);
        }
        foreach(Transform child in satelliteParent)
        {
            Destroy(child.gameObject, 0.01f);
        }

        spawnedPlanet = Instantiate(stats.planetPrefab);
        spawnedPlanet.transform.parent = planetParent;
        spawnedPlanet.transform.ResetTransform();

        //Find all rotation behaviors
        planetRotater = new List<RotateOverTime>();
        // The list is filled before UpdatePlanetRotation runs at the end, so a new planet takes on
        // the current rotation setting.
        FindPlanetRotation(spawnedPlanet);

        // Each new planet starts with the day/night toggle unchecked.
        dayNightToggle.value = false;

        if (!string.IsNullOrEmpty(stats.satelliteName))
        {
            spawnedSatellite = Instantiate(stats.satellitePrefab);
            spawnedSatellite.transform.parent = satelliteParent;
            spawnedSatellite.transform.ResetTransform();
            spawnedSatellite.transform.transform.localScale = Vector3.one * 1.25f;
        }
        else
        {
            // Nulled when there is no satellite, so no stale reference stays behind.
            spawnedSatellite = null;
        }

        // Clears any drag rotation and pinch scale from the previous object.
        viewedObjectParent.ResetTransform();
        viewedObjectParent.localScale = Vector3.one * 0.001f;

        //Update active rotation
        UpdatePlanetRotation();

        loadingScreen.SetActive(false);
    }

    /// <summary>
    /// Depth-first walk that adds the RotateOverTime of every node that has one. For example, a
    /// planet with a rotator on its root and one on a child layer yields two entries.
    /// </summary>
    private void FindPlanetRotation(GameObject go)
    {
        if (go.GetComponent<RotateOverTime>())
            planetRotater.Add(go.GetComponent<RotateOverTime>());

        foreach (Transform child in go.transform)
            FindPlanetRotation(child.gameObject);
    }

    //The actual toggling functions

    void TogglePlanetSatellite(bool _planetOn)
    {
        // Exactly one of the two parents is shown. The title is a LanguageAssets key: the planet
        // name or the satellite name.
        if (planetParent)
            planetParent.gameObject.SetActive(_planetOn);

        if(satelliteParent)
            satelliteParent.gameObject.SetActive(!_planetOn);

        label_TitleText.text = LanguageAssets.GetText(_planetOn ? stats.name : stats.satelliteName);

        if (_planetOn != lastToggleWasPlanet)
        {
            lastToggleWasPlanet = _planetOn;

            // During the open tween, isTweening is already true, so the name plays once later when
            // the tween finishes, not here.
            if(!isTweening && viewerToggler.activeSelf)
                PlayPlanetName();
        }
    }

    public void SetFunFact()
    {
        ColorSprites(0);
        satelliteActive = false;
        // The localized text key is the planet name plus "_FunFact".
        SetData(LanguageAssets.GetText(stats.name + "_FunFact"), true);
        LoadVoiceoverData(true);
        TogglePlanetSatellite(true);
        planetRotationToggle.gameObject.SetActive(true);
    }

    public void SetStats()
    {
        ColorSprites(1);
        satelliteActive = false;
        // stats.stats is shown as it is, without a LanguageAssets lookup. The voiceover button is
        // hidden, but the planet clips are still loaded.
        SetData(stats.stats, false);
        LoadVoiceoverData(true);
        TogglePlanetSatellite(true);
        planetRotationToggle.gameObject.SetActive(true);
    }

    public void ToggleSatellite()
    {
        // Tab 2 is colored even when the toggle turns the satellite off; SetFunFact then recolors
        // to tab 0.
        ColorSprites(2);
        satelliteActive = !satelliteActive;

        if (satelliteActive)
        {
            SetData(LanguageAssets.GetText(stats.name + "_FunFact2"), true);
            LoadVoiceoverData(false);
            planetRotationToggle.gameObject.SetActive(false);
        }
        else
        {
            SetFunFact();
        }

        // When turning off, SetFunFact already showed the planet, so this second call only sets
        // the same state again and does not replay the name.
        TogglePlanetSatellite(!satelliteActive);
    }

    void LoadVoiceoverData(bool _planetMode)
    {
        titleAudio.Stop();
        descriptionAudio.Stop();
        // The clips are cleared before the language check, so with any language other than English
        // the audio buttons hide in LateUpdate.
        titleAudio.clip = null;
        descriptionAudio.clip = null;

        if (LanguageAssets.currentLanguage != "English")
            return;

        try
        {
            // Asset names are the lowercase name plus "-n" for the title and "-ff" for the
            // description. Satellite names also lose their spaces, so "Big Moon" becomes
            // "bigmoon-n". The as-cast leaves a clip null when the asset is missing or not an
            // AudioClip.
            titleAudio.clip = AssetBundleReference.i.bundle.LoadAsset((_planetMode ? stats.name.ToLower() : stats.satelliteName.ToLower().Replace(" ", string.Empty)) + "-n") as AudioClip;
            descriptionAudio.clip = AssetBundleReference.i.bundle.LoadAsset((_planetMode ? stats.name.ToLower() : stats.satelliteName.ToLower().Replace(" ", string.Empty)) + "-ff") as AudioClip;
        }
        catch (System.Exception)
        {
        }
    }

    void SetData(string _data, bool _voiceoverButtonActive)
    {
        // The scroll position is reset both before and after the label changes, so the new text is
        // shown from its start.
        scrollView.ResetPosition();
        label_DescriptionText.text = _data;
        scrollView.ResetPosition();

        voicoverButton.SetActive(_voiceoverButtonActive);
    }

    void ColorSprites(int _index)
    {
        //Background
        for (int i = 0; i < backgroundButtonSprites.Length; i++)
        {
            // For example, index 1 turns sprite 1 green and gives the others their own colors,
            // with the viewer widgets white.
            backgroundButtonSprites[i].color = (i == _index ? Color.green : backgroundButtonColors[i]);
        }

        //Viewer
        foreach (UIWidget _widget in viewerColoredWidgets)
        {
            _widget.color = (_index == 2 ? Color.red : Color.white);
        }
    }

    //Tweening stuff

    public void OpenViewer(bool _satellites)
    {
        if (isTweening)
            return;

        // The coroutine runs at once up to its first yield. That sets isTweening and activates the
        // viewer before ToggleSatellite below runs.
        StartCoroutine(TweenViewer(true));

        // Preset to the opposite so that the flip in ToggleSatellite ends on the satellite tab
        // when _satellites is true, and on the fun fact otherwise.
        satelliteActive = !_satellites;
        ToggleSatellite();
    }
    public void CloseViewer()
    {
        if (isTweening)
            return;

        StartCoroutine(TweenViewer(false));
    }

    IEnumerator TweenViewer(bool _tweenIn)
    {
        isTweening = true;

        float tweenTime = 0.5f;
        float totalTweenTime = tweenTime;

        if (_tweenIn)
        {
            nonViewerUI.SetActive(false);
            viewerToggler.SetActive(true);
            viewerIsActive = true;

            viewedObjectParent.GetComponent<Animation>().Play("BounceIn");
            planetSelectionPanel.OpenPanel();

            // One frame passes after OpenPanel before the panel's isTweening flag is polled.
            yield return null;

            while (planetSelectionPanel.isTweening)
                yield return null;

            // Gestures start only after the panel has finished opening. listenersActive stops a
            // second subscription.
            AddListeners();

            PlayPlanetName();

            if (tutorial)
                tutorial.SetActive(true);
        }
        else
        {
            // Gestures stop first so they cannot move the object during BounceOut.
            RemoveListeners();

            if (tutorial)
                tutorial.SetActive(false);

            titleAudio.Stop();
            descriptionAudio.Stop();

            titleAudio.clip = null;
            descriptionAudio.clip = null;

            viewedObjectParent.GetComponent<Animation>().Play("BounceOut");
            planetSelectionPanel.ClosePanel();

            yield return null;

            while (planetSelectionPanel.isTweening)
                yield return null;

            foreach (Transform child in planetParent)
            {
                Destroy(child.gameObject, 0.01f);
            }
            foreach (Transform child in satelliteParent)
            {
                Destroy(child.gameObject, 0.01f);
            }

            // Asks Unity to unload assets that are no longer referenced.
            Resources.UnloadUnusedAssets();

            viewerIsActive = false;
            viewerToggler.SetActive(false);
            nonViewerUI.SetActive(true);
        }

        // isTweening stays true across every yield above, so OpenViewer and CloseViewer are
        // ignored until the sequence ends.
        isTweening = false;
    }

    //Fullscreen
    public void FullScreenOn()
    {
        fullscreenActive = true;
        // Centers the object in fullscreen; FullScreenOff moves it back to -0.22.
        viewedObjectPosition.positionByX = 0;
        mainUI.SetActive(false);
        fullscreenUI.SetActive(true);
    }

    public void FullScreenOff()
    {
        fullscreenActive = false;
        viewedObjectPosition.positionByX = -0.22f;
        mainUI.SetActive(true);
        fullscreenUI.SetActive(false);
    }



    private void HandleOnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        // Input counts left of the cutoff, or anywhere in fullscreen. On a 1000-pixel-wide screen
        // that is x below 575.
        if (fingerPos.x < Screen.width * pinchDragXCutoff || fullscreenActive)
        {
            //On drag horizontally
            if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
            {
                // Only the dominant axis rotates, in world space. On a 16:9 screen, a 10 px drag
                // at 0.016 s per frame gives 1.777 * 10 * 0.016 * -5 ≈ -1.42 degrees about up.
                viewedObjectParent.Rotate(Vector3.up * ((float)Screen.width / Screen.height) * delta.x * Time.deltaTime * -5f, Space.World);
            }
            else
            {
                viewedObjectParent.Rotate(Vector3.left * ((float)Screen.width / Screen.height) * delta.y * Time.deltaTime * -5f, Space.World);
            }

            tutorial.SetActive(false);
        }
    }

    private void HandleOnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
    {
        // Only the first finger's position is tested against the cutoff.
        if (fingerPos1.x < Screen.width * pinchDragXCutoff || fullscreenActive)
        {
            viewedObjectParent.localScale += Vector3.one * ((float)Screen.width / Screen.height) * delta * Time.deltaTime * 0.1f;

            // The x component stands for all axes. From the starting 0.001 scale, any pinch snaps
            // the object to at least 0.25.
            if (viewedObjectParent.localScale.x > 2.5f)
            {
                viewedObjectParent.localScale = Vector3.one * 2.5f;
            }
            else if (viewedObjectParent.localScale.x < 0.25f)
            {
                viewedObjectParent.localScale = Vector3.one * 0.25f;
            }

            tutorial.SetActive(false);
        }
    }

    private void AddListeners()
    {
        // The guard prevents a double subscription, which would apply each gesture twice, and an
        // unsubscribe with nothing subscribed.
        if (listenersActive)
            return;

        listenersActive = true;

        FingerGestures.OnFingerDragMove += HandleOnFingerDragMove;
        FingerGestures.OnPinchMove += HandleOnPinchMove;
    }

    private void RemoveListeners()
    {
        if (!listenersActive)
            return;

        listenersActive = false;

        FingerGestures.OnFingerDragMove -= HandleOnFingerDragMove;
        FingerGestures.OnPinchMove -= HandleOnPinchMove;
    }

    private void OnDestroy()
    {
        // The events are reached through the FingerGestures type itself, so they must be detached
        // here or they keep calling into a destroyed viewer.
        RemoveListeners();
    }

    #region Audio Play/Stop

    public void PlayPlanetName()
    {
        titleAudio.Stop();
        descriptionAudio.Stop();
        // Both clips are stopped first, so only the name is heard.
        titleAudio.Play();
    }

    public void PlayFunFactAudio()
    {
        titleAudio.Stop();

        // Acts as a toggle: a second press stops the description instead of restarting it.
        if (descriptionAudio.isPlaying)
            descriptionAudio.Stop();
        else
            descriptionAudio.Play();
    }

    #endregion
}
