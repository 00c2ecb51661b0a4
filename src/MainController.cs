/*
 * Controls the top-level menu flow. ToggleScreen shows one of six screens and hides the rest.
 * SelectPuzzle either opens the redemption and purchase screen for a locked puzzle, or fills the
 * explore dialog, showing the download or explore button depending on whether that bundle version
 * is cached. LoadPuzzle then switches to the loading screen and polls the shared bundle loader's
 * progress until it reaches 1. Awake clears the asset bundle cache whenever the stored bundle
 * version string differs from the built-in one, and stops the screen from sleeping.
 */
using UnityEngine;
using System.Collections;

public class MainController : MonoBehaviour
{
	public static MainController i;

	public PuzzleStats[] puzzleStats;

	public ContentManager contentManager;

	public GameObject screen_MainMenu;
	public GameObject screen_SelectPuzzle;
	public GameObject screen_PlayLoading;
	public GameObject screen_SelectBuildPuzzle;
	public GameObject screen_SetUpPuzzle;
	public GameObject screen_CodeRedemptionAndIAP;
	public GameObject screen_PuzzleGUI;

	public UILabel label_LoadingTypeIndicator;
	public UILabel label_LoadingPuzzleName;
	public UILabel label_LoadingProgressText;
	public UIProgressBar ui_LoadingProgressBar;

	static AssetBundle puzzleBundle;

	public bool debugging_ClearAssetBundleCacheBeforeCheckingDownload;
	public bool debugging_ClearPlayerPrefs;
	
	void Awake ()
	{
		i = this;
		TogglePortraitAvailable(true);

		var _bundleVersion = PlayerPrefs.GetString("bundleversion");
		
		// An empty string on first run also differs, so the cache is cleared then too.
		if (_bundleVersion != "1.7")
		{
			Caching.ClearCache();
		}

		PlayerPrefs.SetString("bundleversion", "1.7");
		// -1 is SleepTimeout.NeverSleep, which keeps the display awake.
		Screen.sleepTimeout = -1;
	}

	void TogglePortraitAvailable (bool _available)
	{
		Debug.Log("TogglePortraitAvailable(bool) has been disabled");
	}
	
	void Start ()
	{
		ToggleScreen(screen_MainMenu);
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}

	void Update ()
	{
		// One-shot inspector switch: it resets itself, then wipes all preferences and the bundle
		// cache.
		if (debugging_ClearPlayerPrefs) {
			debugging_ClearPlayerPrefs = false;
			PlayerPrefs.DeleteAll();
			Caching.ClearCache();
		}
	}

	public void EnterBuildMode ()
	{
		ToggleScreen(screen_SelectBuildPuzzle);
	}

	public void EnterPlayMode ()
	{
		ToggleScreen(screen_SelectPuzzle);
	}

	public void SelectPuzzle (int _puzzleIndex)
	{
		// A locked puzzle opens the redemption screen with its index and stops here.
		if (!contentManager.isProductUnlocked(_puzzleIndex))
		{
			screen_CodeRedemptionAndIAP.SetActive(true);
			screen_CodeRedemptionAndIAP.GetComponent<RedemptionScreen>().SetPuzzleToUnlock(_puzzleIndex);
			return;
		}

		// Unlocks the product only if some stats entry carries this index; otherwise the flow
		// continues without unlocking.
		foreach (PuzzleStats _stats in puzzleStats)
		{
			if (_stats.puzzleIndex == _puzzleIndex)
			{
				contentManager.UnlockProduct(_puzzleIndex);
				break;
			}
		}

		puzzleNode = PuzzleStatsController.i.GetStatsByIndex(_puzzleIndex);

		string assetBundleURL = remoteAssetPath + puzzleNode.puzzleInternalName;
		// The cache check uses the bundle URL with ".unity3d" appended and the node's version
		// number.
		bool isCached = Caching.IsVersionCached(assetBundleURL + ".unity3d", puzzleNode.assetBundleVersionNumber);


		Screen_ExploreConfirmation.SetActive(true);
		exploreConfirmationDownloadButton.SetActive(!isCached);
		exploreConfirmationExploreButton.SetActive(isCached);

		label_exploreConfirmationTitle.text = LanguageAssets.GetText(puzzleNode.puzzleInternalName + "Title");
		label_exploreConfirmationDescription.text = LanguageAssets.GetText(puzzleNode.puzzleInternalName + "Flavor");
		exploreConfirmationThumbnail.mainTexture = puzzleNode.puzzleThumbnail;
	}

	public void LoadPuzzle ()
	{		
		ToggleScreen(screen_PlayLoading);
		StartCoroutine(LoadPuzzleScene());
	}

	IEnumerator LoadPuzzleScene ()
	{
		TogglePortraitAvailable(false);

		string assetBundleURL = remoteAssetPath + puzzleNode.puzzleInternalName;
		bool isCached = Caching.IsVersionCached(assetBundleURL + ".unity3d", puzzleNode.assetBundleVersionNumber);

		label_LoadingTypeIndicator.text = isCached ? LanguageAssets.GetText("RetrievingCache") : LanguageAssets.GetText("Downloading");
		exploreConfirmationDownloadButton.SetActive(!isCached);
		exploreConfirmationExploreButton.SetActive(isCached);

		label_LoadingPuzzleName.text = LanguageAssets.GetText(puzzleNode.puzzleInternalName + "Title");
		
		ui_LoadingProgressBar.value = 0;
		label_LoadingProgressText.text = "0%";

		AssetBundleReference.LoadBundle(puzzleNode.puzzleInternalName, assetBundleURL, puzzleNode.assetBundleVersionNumber, puzzleNode.hasAdditionalAssets, false);

		float pgrs = AssetBundleReference.i.downloadProgressFloat;

		// Exits only when progress equals exactly 1. For example, 0.25 displays as "25%".
		while (pgrs != 1)
		{
			yield return null;
			
			pgrs = AssetBundleReference.i.downloadProgressFloat;
			ui_LoadingProgressBar.value = pgrs;
			label_LoadingProgressText.text = (pgrs * 100).ToString("n0") + "%";
		}
	}
	
	public GameObject Screen_ExploreConfirmation;
	public GameObject exploreConfirmationDownloadButton;
	public GameObject exploreConfirmationExploreButton;

	public UILabel label_exploreConfirmationTitle;
	public UILabel label_exploreConfirmationDescription;
	public UITexture exploreConfirmationThumbnail;

	[HideInInspector] public PuzzleStatsNode puzzleNode;
	
	/// <summary>
	/// Base path ending in "iOS_" on iPhone players and "Android_" everywhere else. Callers append
	/// the puzzle's internal name.
	/// </summary>
	public static string remoteAssetPath {
		get {
			string _platform = (Application.platform == RuntimePlatform.IPhonePlayer) ? "iOS" : "Android";
			return "https://assets.example/interactive-puzzles/1.9/" + _platform + "_";
		}
	}
	
	public void ToggleScreen (GameObject _target)
	{	
		// Each screen is active only if it is the target, so passing any other object hides all
		// six.
		screen_MainMenu.SetActive(_target == screen_MainMenu);
		screen_SelectPuzzle.SetActive(_target == screen_SelectPuzzle);
		screen_PlayLoading.SetActive(_target == screen_PlayLoading);
		screen_SelectBuildPuzzle.SetActive(_target == screen_SelectBuildPuzzle);
		screen_SetUpPuzzle.SetActive(_target == screen_SetUpPuzzle);
		screen_PuzzleGUI.SetActive(_target == screen_PuzzleGUI);
	}
}
