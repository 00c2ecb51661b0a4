/*
 * Plays the celebration that follows a finished jigsaw and then hands the board back for play.
 * StartAnimation runs two coroutines side by side. SpawnObject loads a reward object into a
 * landscape holder and a portrait holder and fills the title and fun-fact labels.
 * AnimateWinSequence flashes the border, zooms and rolls the camera, shrinks the placed pieces and
 * grows the reward in. NextButton starts AnimateOut, which plays those steps backwards, restores
 * the board and shows the win screen. Update reads the shared flags every frame to hold the camera
 * and orientation assets steady, and a tap during any tween jumps to the finished win view through
 * InstantAnimation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PuzzleWinSegment : MonoBehaviour {
    public JigsawPuzzle puzzleController;
    public Renderer[] puzzleBorder;

    public GameObject puzzleWinParticles;
    public Camera puzzleCamera;
    /// <summary>
    /// Local scale of the first placed piece, saved by AnimateWinSequence so AnimateOut can grow
    /// every piece back to it; all pieces are treated as sharing this one scale.
    /// </summary>
    Vector3 pieceScale;

    public DigitalPuzzleGUI puzzleGUI;

    /// <summary>
    /// Holder for the landscape copy of the reward object; its scale is tweened between 0.001 and 1
    /// to show or hide that copy.
    /// </summary>
    public GameObject viewedObject; //landscape
    public GameObject viewedObject_Portrait; //portrait 

    /// <summary>
    /// Panels faded from alpha 0 to 1 once the reward has grown in, and back to 0 on the way out.
    /// </summary>
    public UIPanel[] infoPanel;

    GameObject spawnedObject; //landscape
    GameObject spawnedObject_Portrait; //portrait 

    public UILabel titleLabel;
    public UILabel funFactLabel;

    /// <summary>
    /// Field-of-view pairs per orientation: Max is used while the board is in play, Min while the
    /// win view is shown, and the camera tweens between them.
    /// </summary>
    public float cameraFOV_MinPortrait;
    public float cameraFOV_MaxPortrait;
    public float cameraFOV_MinLandscape;
    public float cameraFOV_MaxLandscape;

    public GameObject landscapeAssets;
    public GameObject portraitAssets;

    public GameObject PuzzleGUIToggler;

    /// <summary>
    /// Switched off for the whole win view and switched back on near the end of AnimateOut.
    /// </summary>
    public Renderer[] disableRenderers;
    /// <summary>
    /// Read from the first border material in Start; the flash tweens to yellow and back to this
    /// colour, and InstantAnimation restores it.
    /// </summary>
    Color origBorderColor;

    public Jigsaw_Mobile jigsawPuzzle;

    /// <summary>
    /// True from StartAnimation until AnimateOut finishes; while true Update keeps the win-view
    /// camera and orientation assets, otherwise it keeps the play camera.
    /// </summary>
    [HideInInspector]
    public bool animationSequenceBegun = false;
    PuzzleStatsNode puzzleNode;
    /// <summary>
    /// True while the win or out coroutine runs; it lets a tap skip ahead and stops Update from
    /// overriding the camera mid-tween.
    /// </summary>
    bool isTweening = false;
    /// <summary>
    /// Set once the win view is fully shown; NextButton ignores presses until then, and AnimateOut
    /// clears it at once so a second press cannot start it twice.
    /// </summary>
    bool readyToAnimateOut = false;
    /// <summary>
    /// Lets Update pin the camera to its win-view pose while a coroutine is still running but its
    /// camera phase is not in progress.
    /// </summary>
    bool correctCameraRotation = false;

    // Use this for initialization
    void Start () {
        // puzzleBorder must hold at least one renderer, since its first entry supplies the colour
        // restored on every border renderer.
        origBorderColor = puzzleBorder[0].material.color;
	}
	
	// Update is called once per frame
	void Update () {
        // A click or tap during a tween skips straight to the final win view.
        if (Input.GetMouseButtonDown(0) && isTweening) {
            InstantAnimation();
        }

        if (animationSequenceBegun) {
            bool camLand = Screen.width > Screen.height;
            float fov = camLand ? cameraFOV_MinLandscape : cameraFOV_MinPortrait;

            // Only the asset set matching the current screen shape is shown, so rotating the
            // device swaps them live.
            portraitAssets.SetActive(!camLand);
            landscapeAssets.SetActive(camLand);

            // Outside a tween, or while correctCameraRotation allows it, the camera is forced to
            // its final pose each frame: no roll in landscape, -90 degrees of roll in portrait,
            // and the Min FOV.
            if (!isTweening || correctCameraRotation) {
                puzzleCamera.transform.rotation = Quaternion.Euler(0, 0, (camLand? 0 : -90));
                puzzleCamera.fieldOfView = fov;
            }
        } else {
            // In play the camera is always unrolled and at the Max FOV for the current
            // orientation.
            puzzleCamera.transform.rotation = Quaternion.identity;
            bool camLand = Screen.width > Screen.height;
            float fov = camLand ? cameraFOV_MaxLandscape : cameraFOV_MaxPortrait;
            puzzleCamera.fieldOfView = fov;
        }
	}

    void InstantAnimation() {
        // Stopping by name works because both coroutines were started with their string names.
        // SpawnObject is not stopped, so the reward still arrives. A tap during AnimateOut also
        // lands here, leaving the win view shown with NextButton ready again.
        StopCoroutine("AnimateWinSequence");
        StopCoroutine("AnimateOut");

        foreach(Renderer blob in disableRenderers) {
            blob.enabled = false;
        }

        puzzleController.showLines = false;
        puzzleController.showImage = false;

        foreach (Renderer blob in puzzleBorder) {
            blob.material.color = origBorderColor;
        }

        foreach (Transform piece in puzzleController.placedPiecesParent.transform) {
            // Pieces go straight to the 0.001 scale the win sequence shrinks them to.
            piece.localScale = Vector3.one * 0.001f;
        }

        if (Screen.width > Screen.height) {
            puzzleCamera.fieldOfView = cameraFOV_MinLandscape;
        } else {
            puzzleCamera.fieldOfView = cameraFOV_MinPortrait;
        }

        viewedObject.transform.localScale = Vector3.one;
        viewedObject_Portrait.transform.localScale = Vector3.one;

        foreach(UIPanel infoBit in infoPanel) {
            infoBit.alpha = 1;
        }

        // Flags end as AnimateWinSequence leaves them, so Update pins the camera and NextButton
        // works.
        isTweening = false;
        readyToAnimateOut = true;
        correctCameraRotation = false;
    }

    public void StartAnimation() {
        animationSequenceBegun = true;
        // Dragging and the puzzle GUI are turned off for the whole sequence; AnimateOut turns
        // dragging back on.
        jigsawPuzzle.ToggleDragging(false);
        PuzzleGUIToggler.SetActive(false);
        // Started by name so InstantAnimation can stop it by name. The two coroutines run in
        // parallel, so the reward loads while the border flashes.
        StartCoroutine("AnimateWinSequence");
        StartCoroutine("SpawnObject");
    }

    IEnumerator SpawnObject() {
        // Copies left from an earlier win are destroyed before new ones are made.
        if (spawnedObject)
            Destroy(spawnedObject);
        if (spawnedObject_Portrait)
            Destroy(spawnedObject_Portrait);

        puzzleNode = DigitalPuzzleController.i.puzzleNode;


        if (puzzleNode.loadFunFactsFromAssetBundle) {
            // Integer Random.Range excludes the upper bound, so with 3 fun-fact nodes the index is
            // 0, 1 or 2. A locked product always gets index 0.
            int spawnIndex = Random.Range(0, puzzleNode.numberOfFunFactNodes);
            if (!ContentManager.i.isProductUnlocked(puzzleNode.puzzleIndex))
                spawnIndex = 0;

            // The asset name is the two-digit index, an underscore and the internal name, so index
            // 3 with internal name X loads 03_X.
            GameObject newObject = AssetBundleReference.i.bundle.LoadAsset(spawnIndex.ToString("00") + "_" + puzzleNode.puzzleInternalName) as GameObject;
            yield return null;

            spawnedObject = MonoBehaviour.Instantiate(newObject);
            spawnedObject_Portrait = MonoBehaviour.Instantiate(newObject);
        } else {
            string spawnPrefix = "Free_";
            // Without asset bundles the prefab comes from Resources, named with a Free_ or
            // Premium_ prefix depending on whether the product is unlocked.
            if (ContentManager.i.isProductUnlocked(puzzleNode.puzzleIndex))
                spawnPrefix = "Premium_";

            ResourceRequest req = Resources.LoadAsync(spawnPrefix + puzzleNode.puzzleInternalName);
            // Waits one frame at a time until the asynchronous load completes.
            while (!req.isDone) { yield return null; }

            spawnedObject = Instantiate(req.asset) as GameObject;
            spawnedObject_Portrait = Instantiate(req.asset) as GameObject;
        }

        // Each copy is parented to its holder and reset to the holder's origin, rotation and unit
        // scale, so the holder's tweened scale alone decides its size.
        spawnedObject.transform.parent = viewedObject.transform;
        spawnedObject.transform.localPosition = Vector3.zero;
        spawnedObject.transform.localRotation = Quaternion.identity;
        spawnedObject.transform.localScale = Vector3.one;

        spawnedObject_Portrait.transform.parent = viewedObject_Portrait.transform;
        spawnedObject_Portrait.transform.localPosition = Vector3.zero;
        spawnedObject_Portrait.transform.localRotation = Quaternion.identity;
        spawnedObject_Portrait.transform.localScale = Vector3.one;

        // Labels are read from the landscape copy only; both copies are made from the same asset.
        PuzzleFunFactObject funFactInfo = spawnedObject.GetComponent<PuzzleFunFactObject>();

        titleLabel.text = LanguageAssets.GetText(funFactInfo.objectName);
        // When the translation lookup returns an empty string, the raw objectName is shown
        // instead.
        if (titleLabel.text == string.Empty)
            titleLabel.text = funFactInfo.objectName;

        funFactLabel.text = funFactInfo.randomTranslatedFunFact;

        // Unloading waits one frame, so the copies destroyed at the start, which Unity removes at
        // the end of a frame, are gone first.
        yield return null;
        Resources.UnloadUnusedAssets();
    }

    IEnumerator AnimateWinSequence() {
        isTweening = true;
        readyToAnimateOut = false;

        // Each phase counts tweenTime down by the frame time and lerps with 1 - tweenTime / total.
        // With 0.2 s left of 0.5 s the blend is 1 - 0.4 = 0.6. The last frame can push tweenTime
        // below zero, but Unity's Lerp functions clamp the factor to 1, so each phase ends exactly
        // on its target.
        float tweenTime = 0.5f;
        float totalTweenTime = tweenTime;

        List<Transform> pieces = new List<Transform>();
        foreach (Transform piece in puzzleController.placedPiecesParent.transform) {
            pieces.Add(piece);
        }
        // Requires at least one placed piece; the first one's scale is kept for AnimateOut.
        pieceScale = pieces[0].localScale;

        foreach (Renderer blob in disableRenderers) {
            blob.enabled = false;
        }
        puzzleController.showLines = false;
        puzzleController.showImage = false;

        // Holders and info panels start hidden so they can be grown and faded in at the end.
        viewedObject.transform.localScale = Vector3.one * 0.001f;
        viewedObject_Portrait.transform.localScale = Vector3.one * 0.001f;

        foreach (UIPanel infoBit in infoPanel) {
            infoBit.alpha = 0;
        }

        // The particle object serves as a template. A copy takes its parent and local transform,
        // is activated and is destroyed after 5 seconds, so the template itself stays in place.
        GameObject newParticles = Instantiate(puzzleWinParticles);
        newParticles.transform.parent = puzzleWinParticles.transform.parent;
        newParticles.transform.localPosition = puzzleWinParticles.transform.localPosition;
        newParticles.transform.localRotation = puzzleWinParticles.transform.localRotation;
        newParticles.transform.localScale = puzzleWinParticles.transform.localScale;
        newParticles.SetActive(true);

        Destroy(newParticles, 5f);

        // The border goes from its original colour to yellow over 0.5 s, then back over another
        // 0.5 s.
        while (tweenTime > 0) {
            tweenTime -= Time.deltaTime;

            foreach (Renderer blob in puzzleBorder) {
                blob.material.color = Color.Lerp(origBorderColor, Color.yellow, 1 - (tweenTime / totalTweenTime));
            }

            yield return null;
        }

        tweenTime = totalTweenTime;
        while (tweenTime > 0) {
            tweenTime -= Time.deltaTime;

            foreach (Renderer blob in puzzleBorder) {
                blob.material.color = Color.Lerp(Color.yellow, origBorderColor, 1 - (tweenTime / totalTweenTime));
            }

            yield return null;
        }

        // The camera zoom lasts 1 s, and so does the final grow-in.
        tweenTime = totalTweenTime = 1f;

        float minTween = cameraFOV_MinPortrait;
        float maxTween = cameraFOV_MaxPortrait;
        // Orientation is sampled once, so the FOV range stays fixed for this tween even if the
        // device rotates.
        if (Screen.width > Screen.height) {
            minTween = cameraFOV_MinLandscape;
            maxTween = cameraFOV_MaxLandscape;
        }

        while (tweenTime > 0) {
            tweenTime -= Time.deltaTime;
            puzzleCamera.fieldOfView = Mathf.Lerp(maxTween, minTween, 1 - (tweenTime / totalTweenTime));

            // In portrait the camera rolls from 0 to -90 degrees along with the zoom; in landscape
            // it stays unrolled.
            if (Screen.width < Screen.height) {
                puzzleCamera.transform.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(0, -90, 1 - (tweenTime / totalTweenTime)));
            } else {
                puzzleCamera.transform.rotation = Quaternion.identity;
            }

            yield return null;
        }
        puzzleCamera.fieldOfView = minTween;
        // From here Update holds the camera at its final pose while the pieces shrink.
        correctCameraRotation = true;

        foreach (Transform piece in pieces) {
            iTween.ScaleTo(piece.gameObject, iTween.Hash(
                "scale", Vector3.one * 0.001f,
                "local", true,
                "time", 0.5f
                ));

            // Pieces shrink one after another over 0.5 s each. With 24 or fewer pieces the starts
            // are spread over about one second; 16 pieces start 1/16 s apart. With more than 24,
            // one piece starts per frame.
            if (pieces.Count > 24) {
                yield return null;
            } else {
                yield return new WaitForSeconds((1f / pieces.Count));
            }
        }

        tweenTime = totalTweenTime;
        while (tweenTime > 0) {
            tweenTime -= Time.deltaTime;

            // The last phase grows both holders from 0.001 to full scale and fades the panels in
            // over the same second.
            viewedObject.transform.localScale = Vector3.Lerp(Vector3.one * 0.001f, Vector3.one, 1 - (tweenTime / totalTweenTime));
            viewedObject_Portrait.transform.localScale = Vector3.Lerp(Vector3.one * 0.001f, Vector3.one, 1 - (tweenTime / totalTweenTime));

            foreach (UIPanel infoBit in infoPanel) {
                infoBit.alpha = Mathf.Lerp(0, 1, 1 - (tweenTime / totalTweenTime));
            }

            yield return null;
        }
        // The win view is complete: NextButton may now start AnimateOut, and Update takes over the
        // camera.
        readyToAnimateOut = true;
        isTweening = false;
        correctCameraRotation = false;
    }
    /// <summary>
    /// Plays the win sequence in reverse and hands control back to the puzzle.
    /// correctCameraRotation starts true, so Update holds the win-view camera while the reward
    /// shrinks and the pieces regrow.
    /// </summary>
    IEnumerator AnimateOut() {
        isTweening = true;
        readyToAnimateOut = false;
        correctCameraRotation = true;

        float tweenTime = 1f;
        float totalTweenTime = tweenTime;

        while (tweenTime > 0) {
            tweenTime -= Time.deltaTime;

            // The factor here is tweenTime / total, running from 1 to 0, so the holders shrink and
            // the panels fade out over 1 s.
            viewedObject.transform.localScale = Vector3.Lerp(Vector3.one * 0.001f, Vector3.one, (tweenTime / totalTweenTime));
            viewedObject_Portrait.transform.localScale = Vector3.Lerp(Vector3.one * 0.001f, Vector3.one, (tweenTime / totalTweenTime));
            foreach (UIPanel infoBit in infoPanel) {
                infoBit.alpha = Mathf.Lerp(0, 1, (tweenTime / totalTweenTime));
            }
            yield return null;
        }

        // Reset now but only used by the camera tween, after the pieces have regrown.
        tweenTime = totalTweenTime;

        // Pieces are collected again and grown back to the saved pieceScale with the same stagger
        // as the win sequence.
        List<Transform> pieces = new List<Transform>();
        foreach (Transform piece in puzzleController.placedPiecesParent.transform) {
            pieces.Add(piece);
        }

        foreach (Transform piece in pieces) {
            iTween.ScaleTo(piece.gameObject, iTween.Hash(
                "scale", pieceScale,
                "local", true,
                "time", 0.5f
                ));

            if (pieces.Count > 24) {
                yield return null;
            } else {
                yield return new WaitForSeconds((1f / pieces.Count));
            }
        }

        float minTween = cameraFOV_MinPortrait;
        float maxTween = cameraFOV_MaxPortrait;
        if (Screen.width > Screen.height) {
            minTween = cameraFOV_MinLandscape;
            maxTween = cameraFOV_MaxLandscape;
        }

        while (tweenTime > 0) {
            tweenTime -= Time.deltaTime;
            // With the factor falling from 1 to 0, the FOV goes from Min back to Max and a
            // portrait roll goes from -90 back to 0. Update also writes the camera each frame
            // here, but coroutines resumed by yield return null run after Update, so these values
            // are the ones drawn.
            puzzleCamera.fieldOfView = Mathf.Lerp(maxTween, minTween, (tweenTime / totalTweenTime));

            if (Screen.width < Screen.height) {
                puzzleCamera.transform.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(0, -90, (tweenTime / totalTweenTime)));
            } else {
                puzzleCamera.transform.rotation = Quaternion.identity;
            }

            yield return null;
        }
        correctCameraRotation = false;

        // The board is restored for play before the win screen is shown, and both reward copies
        // are destroyed and their assets released.
        foreach (Renderer blob in disableRenderers) {
            blob.enabled = true;
        }

        puzzleController.showLines = true;
        puzzleController.showImage = true;
        puzzleGUI.ShowWinScreen();
        Destroy(spawnedObject);
        Destroy(spawnedObject_Portrait);
        spawnedObject = null;
        spawnedObject_Portrait = null;

        Resources.UnloadUnusedAssets();

        jigsawPuzzle.ToggleDragging(true);
        // Clearing this returns Update to the play camera.
        animationSequenceBegun = false;
        isTweening = false;
    }

    /// <summary>
    /// Ignored unless the win sequence has completed or been skipped, so the out animation cannot
    /// start on top of the win animation.
    /// </summary>
    public void NextButton() {
        if (readyToAnimateOut)
            StartCoroutine("AnimateOut");
    }
}
