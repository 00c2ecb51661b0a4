/*
 * Runs the in-puzzle HUD. On each frame that is not paused or finished, Update copies the move and
 * piece counters from the puzzle object, adds elapsed time and computes the completed fraction;
 * HandleGUI then formats everything into labels. The edge-only view, preview image and background
 * cycle act on the puzzle scene directly, and the background choice is saved in PlayerPrefs.
 * ResetStats runs on enable and on restart. It clears the counters, turns the preview on and, one
 * frame later, turns edge-only mode off. GameEnded freezes the stats, copies the labels to the win
 * screen and starts the win animation.
 */
using UnityEngine;
using System.Collections;

public class DigitalPuzzleGUI : MonoBehaviour
{
	public DigitalPuzzleController puzzleController;
	public JigsawPuzzle puzzleObject;

	public UILabel label_Timer;
	public UILabel label_Moves;
	public UILabel label_RemainingPieces;
	public UILabel label_PlacedPieces;
	public UILabel label_CompletedPercentage;

	public GameObject pauseObject;

	public GameObject edgesToggleObject;
	public GameObject previewToggleObject;

	public GameObject guiToggler;

	/// <summary>
	/// Stored as floats so that placed divided by total gives a fractional percentage.
	/// </summary>
	float stats_Time;
	float stats_Moves;
	float stats_RemainingPieces;
	float stats_PlacedPieces;
	float stats_TotalPieces;
	float stats_CompletedPercentage;

	bool edgesActive;
	bool previewActive;
	bool gamePaused;

	public GameObject winScreen;
	bool gameOver;

	public UILabel win_timeLabel;
	public UILabel win_movesLabel;
	public UILabel win_hintsLabel;

	int backgroundInt;
	public Texture[] backgroundTextures;
	public Renderer bgTexture;
	public UITexture backgroundButtonImage;

	public PuzzleWinSegment puzzleWinObject;

	void Awake()
	{
		// Stored index minus one, because NextBackground increments before using it, so the saved
		// background comes back. With nothing saved, the field's 0 becomes -1 and then 0.
		backgroundInt = PlayerPrefs.GetInt("backgroundInt", backgroundInt) - 1;
		NextBackground();
	}

	void OnEnable()
	{
		ResetStats();
	}
	
	public void ToggleEdges()
	{
		edgesActive = !edgesActive;
		edgesToggleObject.SetActive(edgesActive);

		// Pieces whose names contain T, B, L or R are skipped and stay visible. All other pieces
		// are hidden while edge mode is on and shown again when it is off.
		foreach (Transform piece in puzzleObject.piecesParent.transform)
		{
			if (piece.name.Contains("T") || piece.name.Contains("B") || piece.name.Contains("L") || piece.name.Contains("R")) continue;

			piece.gameObject.SetActive(!edgesActive);
		}
	}

	public void TogglePreview()
	{
		previewActive = !previewActive;
		previewToggleObject.SetActive(previewActive);
		puzzleObject.ToggleSampleImage(previewActive);
	}

	public void NextBackground()
	{
		backgroundInt++;

		// Wraps around. The button always previews the following texture: with three textures and
		// index 2, the background uses 2 and the button shows 0.
		if (backgroundInt >= backgroundTextures.Length)
		{
			backgroundInt = 0;
		}

		bgTexture.material.mainTexture = backgroundTextures[backgroundInt];

		int _secondBackground = backgroundInt + 1;
		if (_secondBackground >= backgroundTextures.Length)
		{
			_secondBackground = 0;
		}

		backgroundButtonImage.mainTexture = backgroundTextures[_secondBackground];

		PlayerPrefs.SetInt("backgroundInt", backgroundInt);
		PlayerPrefs.Save();
	}

	public void GameEnded (float _time, int _moves)
	{
		win_movesLabel.text = label_Moves.text;
		win_timeLabel.text = label_Timer.text;
		// Copies the already formatted HUD text rather than reformatting the arguments. The hints
		// count is always written as "0".
		win_hintsLabel.text = "0";
		
		gameOver = true;
		puzzleWinObject.StartAnimation();
	}

	public void ShowWinScreen ()
	{
		winScreen.SetActive(true);
	}

	public void GiveHint ()
	{
		Debug.Log("Give a hint!");
	}

	public void PauseGame ()
	{
		gamePaused = true;
		pauseObject.SetActive(true);
	}

	public void UnPauseGame ()
	{
		gamePaused = false;
		pauseObject.SetActive(false);
	}

	public void AutoSolve ()
	{
		Debug.Log("Auto Solve");
	}

	public void SavePuzzle ()
	{
		Debug.Log("Save Puzzle");
	}

	public void RestartPuzzle ()
	{
		puzzleObject.Restart();

		pauseObject.SetActive(false);

		ResetStats();
	}

	public void ResetStats ()
	{
		guiToggler.SetActive(true);

		stats_Time =  0;
		stats_Moves = 0;

		// The total is captured at reset and used later as the divisor for the completed
		// percentage.
		stats_RemainingPieces = stats_TotalPieces = puzzleObject.stats_TotalPieces;
		stats_PlacedPieces = 0;

		StartCoroutine("WaitAndReset");

		// Sets the flag to false and then toggles it, so the preview ends up shown after every
		// reset.
		previewActive = false;
		TogglePreview();

		gamePaused = false;
		gameOver = false;

		pauseObject.SetActive(false);
		winScreen.SetActive(false);
	}

	System.Collections.IEnumerator WaitAndReset ()
	{
		yield return null;
		// Set to true and then toggled, so edge-only mode ends up off and all pieces are visible,
		// one frame after the reset.
		edgesActive = true;
		ToggleEdges();
	}
	
	public void QuitPuzzle ()
	{
		Debug.Log("Quit Puzzle");

		puzzleController.QuitPuzzle();

		winScreen.SetActive(false);
	}

	void Update ()
	{
		if (!gamePaused && !gameOver)
		{
			// Uses NGUI's RealTime, so the timer advances independently of Time.timeScale.
			stats_Time += RealTime.deltaTime;
			stats_Moves = puzzleObject.stats_MovesUsed;
			stats_RemainingPieces = puzzleObject.stats_RemainingPieces;
			stats_PlacedPieces = puzzleObject.stats_PiecesPlaced;

			stats_CompletedPercentage = stats_PlacedPieces / stats_TotalPieces;
		}

		HandleGUI();

		// Leaves edge-only mode automatically once the puzzle's corner list is empty.
		if (edgesActive && puzzleObject.cornerPieces.Count == 0)
		{
			ToggleEdges();
		}
	}

	void HandleGUI ()
	{
		// For example, 125.7 seconds displays as "2:05".
		int mins = Mathf.FloorToInt(stats_Time / 60);
		int secs = Mathf.FloorToInt(stats_Time % 60);

		label_Timer.text = mins.ToString() + ":" + secs.ToString("00");
		label_Moves.text = stats_Moves.ToString();
		label_RemainingPieces.text = stats_RemainingPieces.ToString();
		label_PlacedPieces.text = stats_PlacedPieces.ToString();
		// For example, 7 of 24 pieces placed gives 0.2917, which displays as "29%".
		label_CompletedPercentage.text = Mathf.Round(stats_CompletedPercentage * 100) + "%";
	}
}
