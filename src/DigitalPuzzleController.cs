/*
 * Sets up and starts a digital jigsaw. SetPuzzleData records the chosen puzzle's stats node, loads
 * its preview texture from Resources and re-applies the saved piece count. The slider and
 * SetPieceCount keep the grid width and height, the label, the slider position and the saved
 * preference in step. LaunchPuzzle then either waits for a fun-facts bundle download or calls
 * TriggerPuzzleLaunch directly, which copies the grid size and image into the puzzle object and
 * shows the puzzle screen. SetPuzzleData has to run before LaunchPuzzle, because both launch paths
 * read puzzleNode.
 */
using UnityEngine;
using System.Collections.Generic;

public class DigitalPuzzleController : MonoBehaviour
{
	/// <summary>
	/// Static handle assigned in Awake, so it points at the most recently awakened instance.
	/// </summary>
	public static DigitalPuzzleController i;

	public MainController mainController;

	public JigsawPuzzle puzzleObject;
	/// <summary>
	/// Restored from the "SavedPieceCount" preference in Awake, defaulting to 36, and written back
	/// by every SetPieceCount call.
	/// </summary>
	int currentPieceCount;

	/// <summary>
	/// Ordered presets. The slider's seven step positions map onto indexes 0 to 6 of this list.
	/// </summary>
	public List<PuzzleDimensions> pieceCounts = new List<PuzzleDimensions>();

	PuzzleDimensions currentPuzzleDimensions;

	/// <summary>
	/// Grid size read by TriggerPuzzleLaunch and overwritten by each SetPieceCount call.
	/// </summary>
	int puzzleWidth = 6;
	int puzzleHeight = 4;

	public UILabel label_PuzzleName;
	public UILabel label_PieceCount;
	public UITexture previewImage;
	public UISlider pieceCountSlider;

	public GameObject downloadingScreen;
	public UIProgressBar downloadingProgress;
	public UILabel downloadingLabel;

	public GameObject fullscreenObject;
	public UITexture previewImage_Fullscreen;

	[HideInInspector]public CodeRedemption.PuzzleType puzzleType;
	[HideInInspector]public PuzzleStatsNode puzzleNode;

	Texture previewTexture;

	void Awake()
	{
		i = this;
		currentPieceCount = PlayerPrefs.GetInt("SavedPieceCount", 36);
		// Starts with whatever texture the preview widget already holds, so the first
		// SetPuzzleData call has a name to compare against.
		previewTexture = previewImage.mainTexture;
	}

	public void LaunchPuzzle()
	{
		// Runs before either launch path, so the fun-facts text for this puzzle resolves from its
		// own sub-dictionary.
		LanguageAssets.SetSubDictionary(puzzleNode.puzzleInternalName);

		if (puzzleNode.loadFunFactsFromAssetBundle)
		{
			StartCoroutine("DownloadFunFacts");
		}
		else
		{
			TriggerPuzzleLaunch();
		}
	}

	System.Collections.IEnumerator DownloadFunFacts ()
	{
		downloadingScreen.SetActive(true);

		string assetBundleURL = MainController.remoteAssetPath + puzzleNode.puzzleInternalName;

		AssetBundleReference bundleLoader = AssetBundleReference.i;
		bundleLoader.LoadFunFacts(puzzleNode.puzzleInternalName, assetBundleURL, puzzleNode.assetBundleVersionNumber);
		
		// Polls once per frame until the loader clears its flag, mirroring progress on the bar and
		// label. For example, 0.456 shows as "46%", because "n0" rounds to a whole number.
		while (bundleLoader.loadingFunFactData)
		{
			yield return null;
			downloadingProgress.value = bundleLoader.downloadProgressFloat;
			downloadingLabel.text = (bundleLoader.downloadProgressFloat * 100).ToString("n0") + "%";
		}
		
		// Waits one further frame after the loading flag clears before hiding the download screen
		// and launching.
		yield return null;
		
		downloadingScreen.SetActive(false);
		
		TriggerPuzzleLaunch();
	}
	
	void TriggerPuzzleLaunch ()
	{
		// Uses the grid chosen by SetPieceCount and the texture chosen by SetPuzzleData. They are
		// written before the object is activated and restarted.
		puzzleObject.size.x = puzzleWidth;
		puzzleObject.size.y = puzzleHeight;
		puzzleObject.image = previewTexture;
		
		puzzleObject.gameObject.SetActive(true);
		puzzleObject.Restart();
		
		mainController.ToggleScreen(mainController.screen_PuzzleGUI);
	}

	public void QuitPuzzle()
	{
		puzzleObject.gameObject.SetActive(false);
		mainController.ToggleScreen(mainController.screen_SelectBuildPuzzle);
	}

	public void SetPuzzleData (string _puzzleName, CodeRedemption.PuzzleType _puzzleType, string _textureName)
	{
		puzzleNode = PuzzleStatsController.i.GetStatsByPuzzleType(_puzzleType);

		puzzleType = _puzzleType;
		
		mainController.ToggleScreen(mainController.screen_SetUpPuzzle);

		label_PuzzleName.text = _puzzleName;

		// Reloads only when the requested name differs. The old reference is dropped before
		// UnloadUnusedAssets, so the previous texture is no longer held by this field. The new
		// texture loads from "<puzzle type>/<texture name>".
		if (previewTexture.name != _textureName)
		{
			previewTexture = null;
			Resources.UnloadUnusedAssets();

			previewTexture = Resources.Load(_puzzleType.ToString() + "/" + _textureName) as Texture;
			previewImage.mainTexture = previewTexture;
			previewImage_Fullscreen.mainTexture = previewTexture;
		}
		
		// Picks the first preset whose count equals the saved count. If none matches,
		// currentPuzzleDimensions keeps whatever it held before.
		for (int i = 0; i < pieceCounts.Count; i++)
		{
			if (currentPieceCount == pieceCounts[i].pieceCount)
			{
				currentPuzzleDimensions = pieceCounts[i];
				break;
			}
		}

		SetPieceCount(currentPuzzleDimensions);
	}

	public void PieceCountSlide()
	{
		// UIProgressBar.current is the slider that raised this callback.
		var targetValue = UIProgressBar.current.value;

		int dimensionsIndex = 0;

		// Turns the slider fraction into a floored percent and maps the seven step percents to
		// preset indexes. For example, 0.5 gives 50, which selects index 3. Any percent not listed
		// leaves index 0.
		switch (Mathf.FloorToInt(targetValue * 100)) {
		case 0:
			dimensionsIndex = 0;
			break;
		case 16:
			dimensionsIndex = 1;
			break;
		case 33:
			dimensionsIndex = 2;
			break;
		case 50:
			dimensionsIndex = 3;
			break;
		case 66:
			dimensionsIndex = 4;
			break;
		case 83:
			dimensionsIndex = 5;
			break;
		case 100:
			dimensionsIndex = 6;
			break;
		}

		SetPieceCount(pieceCounts[dimensionsIndex]);
	}

	/// <summary>
	/// Applies a preset to the count, label and grid. It then looks up the preset's index by piece
	/// count, taking the first match or 0 if there is none, and moves the slider to the matching
	/// step value. Index 6 or higher gives 1.
	/// </summary>
	void SetPieceCount (PuzzleDimensions _pieceCount)
	{
		currentPieceCount = _pieceCount.pieceCount;
		label_PieceCount.text = LanguageAssets.GetText("PieceCount") + ": " + currentPieceCount;

		puzzleWidth = _pieceCount.puzzleWidth;
		puzzleHeight = _pieceCount.puzzleHeight;

		float targetValue = 0;
		int dimensionsIndex = 0;
		for (int i = 0; i < pieceCounts.Count; i++)
		{
			if (currentPieceCount == pieceCounts[i].pieceCount)
			{
				dimensionsIndex = i;
				break;
			}
		}

		if (dimensionsIndex == 0) {
			targetValue = 0;
		}
		else if (dimensionsIndex == 1) {
			targetValue = 0.16f;
		}
		else if (dimensionsIndex == 2) {
			targetValue = 0.33f;
		}
		else if (dimensionsIndex == 3) {
			targetValue = 0.50f;
		}
		else if (dimensionsIndex == 4) {
			targetValue = 0.66f;
		}
		else if (dimensionsIndex == 5) {
			targetValue = 0.83f;
		}
		else {
			targetValue = 1;
		}

		if (pieceCountSlider.value != targetValue)
		{
			pieceCountSlider.value = targetValue;
		}

		// Saved immediately, so the next Awake restores this count.
		PlayerPrefs.SetInt("SavedPieceCount", currentPieceCount);
		PlayerPrefs.Save();
	}

	public void FullscreenOn()
	{
		fullscreenObject.SetActive(true);		
	}

	public void FullscreenOff()
	{
		fullscreenObject.SetActive(false);	
	}
}
