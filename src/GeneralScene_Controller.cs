/*
 * Drives an AR/VR exhibit scene. Each frame, Update sets the cameras, GUI, pause screen and
 * ARDepthCull from the VR flag, the tutorial screen, the viewer state and
 * PuzzleTrackingController.isTracking. In AR mode it also destroys or respawns the platter
 * instance. A tap is first tested against the UI camera; a scene hit on a Node either opens the
 * viewer (VR) or runs ToggleObject (AR). ToggleObject loads the platter prefab from the asset
 * bundle, or enables a preset platter, then highlights the matching particles, textures, labels
 * and vines. The loadingPlatter flag is set for the whole coroutine and keeps Update's platter
 * handling paused.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GeneralScene_Controller : MonoBehaviour {

    /// <summary>
    /// The list order defines objectIndex for NextObject and LastObject; IndexOf gives -1 for node
    /// data not in the list.
    /// </summary>
    public List<NodeData> dataObjects;
    public GameObject[] particles;
    public GameObject[] platters;
    public UILabel[] coloredLabels;
    public Color coloredLabelColor = Color.red;
    public Renderer[] texturePlatforms;
    public GameObject[] vineObjects;
    public Texture
        platformTexture_Unselected,
        platformTexture_Selected;
    public GameObject openViewerCollider;
    public GameObject openViewerTapMe;
    public GameObject
        screen_GUI,
        screen_Pause,
        screen_Tutorial,
        ARDepthCull;
    public Viewer_General viewer;

    bool VRModeActive;
    public GameObject vrModeObject, vrModeGUI;
    public Camera vrCamera, arCamera;
    public GameObject tutorialFinger_AR, tutorialFinger_VR;
    public GameObject[] tutorialFingers_VR;

    public Node startingNode;

    public bool toggleFog;
    /// <summary>
    /// Index into dataObjects that tap handling sets and NextObject/LastObject step and wrap; it is
    /// separate from a node's own objectIndex.
    /// </summary>
    int objectIndex;
    public AudioClip toggleObjectSound;

    public bool loadAssetsWithAssetBundle = true;
    /// <summary>
    /// centerPlatterNode holds the data of the node last passed to ToggleObject; cNodeData is what
    /// OpenViewer hands to the viewer.
    /// </summary>
    NodeData centerPlatterNode, cNodeData;
    /// <summary>
    /// spawnedPlatter is the live instance; currentPlatterPrefab is the loaded asset that
    /// SpawnPlatter clones again after KillPlatter.
    /// </summary>
    GameObject spawnedPlatter, currentPlatterPrefab;
    public Transform platterParent;
    public GameObject loadingScreen;
    bool loadingPlatter;
    
	void Awake () {
        viewer.gameObject.SetActive(true);
        ShowHelp();
        tutorialFinger_AR.SetActive(true);
        if (tutorialFinger_VR)
        {
            tutorialFinger_VR.SetActive(true);
        }
        foreach (GameObject go in tutorialFingers_VR)
        {
            go.SetActive(true);

        }

        // In asset-bundle mode the first load waits until Update sees tracking; otherwise the
        // starting node's preset platter is shown at once.
        if (!loadAssetsWithAssetBundle)
        {
            StartCoroutine(ToggleObject(startingNode));
        }

    }

    public void VRMode()
    {
        ToggleVRMode(true);
    }

    public void ARMode()
    {
        ToggleVRMode(false);
    }

    /// <summary>
    /// Update reads VRModeActive every frame to choose cameras and screens; fog is changed only
    /// when toggleFog is set.
    /// </summary>
    private void ToggleVRMode(bool _vrModeActive)
    {
        VRModeActive = _vrModeActive;

        vrModeObject.SetActive(VRModeActive);
        vrModeGUI.SetActive(VRModeActive);
        if (toggleFog) {
            RenderSettings.fog = VRModeActive;
        }
    }

    public void ShowHelp()
    {
        screen_Tutorial.SetActive(true);
    }

    public void ReturnToMainMenu()
    {
        StartCoroutine("LoadMainMenu");
    }

    /// <summary>
    /// The two frames let the activated loading screen draw before Application.LoadLevel(0) loads
    /// the first scene in the build list.
    /// </summary>
    IEnumerator LoadMainMenu()
    {
        loadingScreen.SetActive(true);
        yield return null;
        yield return null;
        Application.LoadLevel(0);
    }

    public void NextObject()
    {
        // With 3 objects, index 2 steps to 3 and wraps to 0; in LastObject, index 0 steps to -1
        // and wraps to 2.
        objectIndex++;
        if (objectIndex >= dataObjects.Count)
        {
            objectIndex = 0;
        }
        viewer.SetInfoAlreadyOpen(dataObjects[objectIndex]);
    }

    public void LastObject()
    {
        objectIndex--;
        if (objectIndex < 0)
        {
            objectIndex = dataObjects.Count - 1;
        }
        viewer.SetInfoAlreadyOpen(dataObjects[objectIndex]);
    }


	// Update is called once per frame
	void Update () {

        // VR mode: GUI on, pause off, depth cull on, AR camera off, and the VR camera renders only
        // while the tutorial is hidden.
        if (VRModeActive)
        {
            if (!screen_GUI.activeSelf)
            {
                screen_GUI.SetActive(true);
            }
            if (screen_Pause.activeSelf)
            {
                screen_Pause.SetActive(false);
            }
            if (!ARDepthCull.activeSelf)
            {
                ARDepthCull.SetActive(true);
            }

            if (arCamera.enabled)
            {
                arCamera.enabled = false;
            }
            vrCamera.enabled = !screen_Tutorial.activeSelf;

        }
        else {
            // AR mode: the GUI follows tracking and the pause screen shows the opposite.
            // ARDepthCull then copies the pause screen state as already updated this frame.
            if (screen_GUI.activeSelf != PuzzleTrackingController.isTracking)
            {
                screen_GUI.SetActive(PuzzleTrackingController.isTracking);
            }
            if (screen_Pause.activeSelf == PuzzleTrackingController.isTracking)
            {
                screen_Pause.SetActive(!PuzzleTrackingController.isTracking);
            }
            if (ARDepthCull.activeSelf != screen_Pause.activeSelf) {
                ARDepthCull.SetActive(screen_Pause.activeSelf);
            }

            if (vrCamera.enabled)
            {
                vrCamera.enabled = false;
            }

            // The AR camera stops rendering while the tutorial or the viewer covers the scene.
            arCamera.enabled = !screen_Tutorial.activeSelf&&!viewer.viewerIsActive;

            // Starts the first bundle load once tracking begins with no prefab loaded;
            // loadingPlatter stops later frames from starting a second coroutine.
            if (loadAssetsWithAssetBundle && PuzzleTrackingController.isTracking&& currentPlatterPrefab == null&&!loadingPlatter)
            {
                StartCoroutine(ToggleObject(startingNode));
            }

            // While ToggleObject runs it manages spawnedPlatter itself, so KillPlatter and
            // SpawnPlatter must not act on a half-loaded platter.
            if (loadingPlatter)
            {
                return;
            }
            if (!loadAssetsWithAssetBundle)
            {
                // Preset platters stay in the scene, but their audio is muted whenever the platter
                // cannot be seen.
                bool enableCurrentPlatter = PuzzleTrackingController.isTracking && !viewer.viewerIsActive&&!screen_Tutorial.activeSelf;
                foreach (GameObject platter in platters)
                {
                    platter.GetComponent<AudioSource>().enabled = enableCurrentPlatter;
                }

            }
            // The platter is destroyed when tracking is lost or the tutorial or viewer is shown,
            // and respawned otherwise. Both calls act only in asset-bundle mode.
            bool killPlatter = false;
            if (!PuzzleTrackingController.isTracking)
            {
                killPlatter = true;
            }
            else
            {
                if (screen_Tutorial.activeSelf || viewer.viewerIsActive)
                {
                    killPlatter = true;
                }
            }
            if (killPlatter)
            {
                KillPlatter();
            }
            else {
                SpawnPlatter();
            }

        }
        // Taps count only while tracking or in VR.
        if (Input.GetMouseButtonDown(0))
        {
            if (PuzzleTrackingController.isTracking||VRModeActive)
            {
                // Any collider hit by the UI camera's ray takes the tap, so the scene raycast is
                // skipped.
                if (TappedUI())
                {
                    return;
                }
                RaycastHit hit;
                Camera cam = Camera.main;
                if (VRModeActive)
                {
                    cam = vrCamera;

                }
                if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit))
                {

                    if (hit.collider.GetComponent<Node>())
                    {
                        // In VR a node tap opens the viewer directly; in AR it makes that node's
                        // platter the centre one.
                        if (VRModeActive)
                        {
                            cNodeData = hit.collider.GetComponent<Node>().myNodeData;
                            objectIndex = dataObjects.IndexOf(cNodeData);
                            OpenViewer();

                        }
                        else {

                            StartCoroutine(ToggleObject(hit.collider.GetComponent<Node>()));
                            if (!VRModeActive && tutorialFinger_AR.activeSelf)
                            {
                                tutorialFinger_AR.SetActive(false);
                            }
                        }


                        }
                    else if (hit.collider.gameObject == openViewerCollider)
                    {
                        // The openViewerCollider opens the viewer for the current centre platter
                        // and hides the tap-me hint.
                        if (!VRModeActive && tutorialFinger_AR.activeSelf)
                        {
                            tutorialFinger_AR.SetActive(false);
                        }

                        cNodeData = centerPlatterNode;
                        objectIndex = dataObjects.IndexOf(cNodeData);
                        OpenViewer();
                        openViewerTapMe.SetActive(false);

                    }
                }
            }

        }
	}

    /// <summary>
    /// Called every frame in AR whenever the platter should be hidden; Destroy leaves
    /// currentPlatterPrefab for a later respawn.
    /// </summary>
    void KillPlatter()
    {
        if (!loadAssetsWithAssetBundle)
        {
            return;
        }
        if (spawnedPlatter)
        {
            Destroy(spawnedPlatter);
        }

    }
    void SpawnPlatter()
    {
        if (!loadAssetsWithAssetBundle)
        {
            return;
        }
        // SpawnPlatter runs every visible frame, so this check keeps at most one instance and
        // waits for a loaded prefab.
        if (spawnedPlatter == null && currentPlatterPrefab!=null)
        {

            spawnedPlatter = Instantiate(currentPlatterPrefab);
            spawnedPlatter.transform.parent = platterParent;
            spawnedPlatter.transform.ResetTransform();
        }

    }

    /// <summary>
    /// Coroutine that swaps the centre platter; it holds the loading screen and loadingPlatter for
    /// its whole run.
    /// </summary>
    IEnumerator ToggleObject(Node _node)
    {
        loadingScreen.SetActive(true);
        loadingPlatter = true;
        // One frame passes so the loading screen shows before the loading work starts.
        yield return null;

        centerPlatterNode = _node.myNodeData;

        if (loadAssetsWithAssetBundle)
        {
            // The old instance and prefab reference are dropped before loading, so the previous
            // prefab is no longer referenced when UnloadUnusedAssets runs.
            if (spawnedPlatter)
            {
                Destroy(spawnedPlatter);
            }
            if (currentPlatterPrefab)
            {
                currentPlatterPrefab = null;
            }
            // The asset name is "Platter_" plus objectName without spaces, e.g. "Red Rock" gives
            // "Platter_RedRock"; isDone is polled once per frame.
            AssetBundleRequest abr = AssetBundleReference.i.bundle.LoadAssetAsync("Platter_" + centerPlatterNode.objectName.Replace(" ", string.Empty), typeof(GameObject));
            while (!abr.isDone)
            {
                yield return null;
            }

            currentPlatterPrefab = abr.asset as GameObject;
            spawnedPlatter = Instantiate(currentPlatterPrefab);
            spawnedPlatter.transform.parent = platterParent;
            spawnedPlatter.transform.ResetTransform();

        }



        if (!loadAssetsWithAssetBundle)
        {
            for (int i = 0; i < platters.Length; i++)
            {
                platters[i].SetActive(i == centerPlatterNode.objectIndex);
            }
        }

        // These highlight loops use the node's own objectIndex: element i is selected only when i
        // equals it, and every other element is reset.
        for (int i = 0; i < particles.Length; i++)
        {
            ToggleParticlesRecursively(particles[i], i == centerPlatterNode.objectIndex);

        }

        for (int i = 0; i < texturePlatforms.Length; i++)
        {
            texturePlatforms[i].material.mainTexture = (i == centerPlatterNode.objectIndex) ? platformTexture_Selected : platformTexture_Unselected;
        }
        for (int i = 0; i < coloredLabels.Length; i++)
        {
            coloredLabels[i].color = (i == centerPlatterNode.objectIndex) ? coloredLabelColor : Color.white;
        }

        for (int i = 0; i < vineObjects.Length; i++)
        {
            vineObjects[i].SetActive(i == centerPlatterNode.objectIndex);
        }
        NGUITools.PlaySound(toggleObjectSound, 0.9f);
        // After one frame, unused assets are released; the loading screen is then hidden and
        // loadingPlatter cleared so Update resumes platter handling.
        yield return null;
        Resources.UnloadUnusedAssets();
        loadingScreen.SetActive(false);

        loadingPlatter = false;

    }
    /// <summary>
    /// Does nothing if the viewer is already open; otherwise shows cNodeData and, in VR, hides
    /// every VR tutorial finger.
    /// </summary>
    public void OpenViewer() {
        if (viewer.viewerIsActive)
        {
            return;
        }

        viewer.SetInfo(cNodeData);
        viewer.OpenViewer();

        if (VRModeActive)
        {
            if (tutorialFinger_VR && tutorialFinger_VR.activeSelf)
            {
                tutorialFinger_VR.SetActive(false);
            }
            foreach (GameObject tf in tutorialFingers_VR)
            {
                if (tf)
                {
                    tf.SetActive(false);
                }
            }
        }
    }


    /// <summary>
    /// A tap counts as UI when the ray from NGUI's UI camera hits any collider at all.
    /// </summary>
    private bool TappedUI()
    {
        RaycastHit hitInfo;
        if (Physics.Raycast(UICamera.mainCamera.ScreenPointToRay(Input.mousePosition), out hitInfo))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Walks the hierarchy depth-first; turning off emission stops new particles while existing
    /// ones live out their lifetime.
    /// </summary>
    void ToggleParticlesRecursively(GameObject _go, bool _enabled)
    {
        if (_go.GetComponent<ParticleSystem>())
        {
            _go.GetComponent<ParticleSystem>().enableEmission = _enabled;
        }
        foreach (Transform t in _go.transform)
        {
            ToggleParticlesRecursively(t.gameObject, _enabled);
        }
    }
}
