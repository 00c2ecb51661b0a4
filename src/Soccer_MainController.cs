/*
 * Top-level controller for menus, match start and end, AR tracker pausing and saved records. A
 * StartGame method spawns a level prefab and its HUD, and the match starts paused when no tracker
 * is visible. Tracking callbacks then add or remove trackers in knownTrackers and switch between
 * Play and Pause. A game-over method destroys the level, shows a result screen and copies match
 * stats into the player fields. CheckHighScores then compares those stats with the records loaded
 * in Start and writes the records back through PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Soccer_MainController : MonoBehaviour
{
	public enum GameState
	{
		Menu,
		Pause,
		Play
	}

	/// <summary>
	/// Set in Start; Powerup reads it to find currentGameLevel.
	/// </summary>
	public static Soccer_MainController instance;

	public GameState cState;

	public GameState lState;

	public GameObject singleplayerGamePrefab;

	public GameObject multiplayerGamePrefab;

	/// <summary>
	/// Tracker objects that are currently visible, with no duplicates; an empty list means the
	/// match is paused.
	/// </summary>
	public List<GameObject> knownTrackers = new List<GameObject>();

	public GameObject currentGameLevel;

	public GameObject PauseScreen;

	public GameObject GameHUD;

	public GameObject MultiGameHUD;

	public GameObject MultiplayerIntermissionScreen;

	public GameObject[] Tutorials;

	public GameObject WinScreen;

	public GameObject gameoverSprite;

	public GameObject winnerSprite;

	public UILabel homePointsLabel;

	public UILabel awayPointsLabel;

	public GameObject WinScreenMulti1;

	public GameObject WinScreenMulti2;

	public GameObject enterANameButton;

	public UILabel player1NameLabel;

	public UILabel player2NameLabel;

	public UILabel player1NameLabel_Single;

	/// <summary>
	/// Counts players who have entered a non-default name; SetPlayer1/2 and ResetPlayer1/2 keep it
	/// between 0 and 2, and when it falls to 0 the enter-a-name button comes back.
	/// </summary>
	public int numPlayers;

	/// <summary>
	/// The old* fields hold the saved records and the matching *Name fields hold their owners; the
	/// player*Best* fields hold the latest match's stats that are compared against them.
	/// </summary>
	public float oldSinglePlayerBestScore;

	public float singlePlayerBestScore;

	public string player1Name = "Player 1";

	public string player2Name = "Player 2";

	public float oldPlayerBestScore;

	public float player1BestScore;

	public float player2BestScore;

	public float oldPlayerBestPowerups;

	public float player1BestPowerups;

	public float player2BestPowerups;

	public float oldPlayerBestAccuracy;

	public float player1BestAccuracy;

	public float player2BestAccuracy;

	public float oldPlayerBestTime;

	public float player1BestTime;

	public float player2BestTime;

	public string singlePlayerBestScoreName = "Top Dog";

	public string playerBestScoreName = "Top Dog";

	public string playerBestPowerupsName = "Top Dog";

	public string playerBestAccuracyName = "Top Dog";

	public string playerBestTimeName = "Top Dog";

	private bool isSinglePlayer = true;

	private void Start()
	{
		Soccer_MainController.instance = this;
		this.LoadHighScores();
	}

	public void BackToMainMenu()
	{
		Debug.Log("Back to main menu");
		Application.LoadLevel("Main");
	}

	public void StartGame_WorldCup()
	{
		GameObject[] tutorials = this.Tutorials;
		for (int i = 0; i < tutorials.Length; i++)
		{
			tutorials[i].SetActive(false);
		}
		base.GetComponent<AudioSource>().Stop();
		this.currentGameLevel = (UnityEngine.Object.Instantiate(this.singleplayerGamePrefab, Vector3.zero, Quaternion.identity) as GameObject);
		this.GameHUD.SetActive(true);
		this.MultiGameHUD.SetActive(false);
		// With no visible tracker the match starts paused behind PauseScreen; it resumes once
		// TrackerFound fires.
		if (this.knownTrackers.Count <= 0)
		{
			this.PauseScreen.SetActive(true);
			this.cState = GameState.Pause;
		}
		else
		{
			this.PauseScreen.SetActive(false);
			this.cState = GameState.Play;
		}
	}

	public void SinglePlayerGameOver(int _homeScore, int _awayScore)
	{
		base.GetComponent<AudioSource>().Play();
		this.cState = GameState.Menu;
		UnityEngine.Object.Destroy(this.currentGameLevel);
		this.GameHUD.SetActive(false);
		this.WinScreen.SetActive(true);
		this.gameoverSprite.SetActive(false);
		this.winnerSprite.SetActive(false);
		// Only the home score feeds the single-player record, credited to player1Name.
		this.singlePlayerBestScore = _homeScore;
		this.CheckHighScores();
		// Exactly one sprite shows: the winner sprite only on a strict win, so a tie such as 3–3
		// shows the game-over sprite.
		if (_homeScore > _awayScore)
		{
			this.winnerSprite.SetActive(true);
		}
		if (_awayScore >= _homeScore)
		{
			this.gameoverSprite.SetActive(true);
		}
		this.homePointsLabel.text = _homeScore.ToString();
		this.awayPointsLabel.text = _awayScore.ToString();
	}

	public void QuitGame()
	{
		base.GetComponent<AudioSource>().Play();
		UnityEngine.Object.Destroy(this.currentGameLevel);
		this.GameHUD.SetActive(false);
		this.MultiGameHUD.SetActive(false);
	}

	public void StartGame_Minigame()
	{
		GameObject[] tutorials = this.Tutorials;
		for (int i = 0; i < tutorials.Length; i++)
		{
			tutorials[i].SetActive(false);
		}
		base.GetComponent<AudioSource>().Stop();
		this.currentGameLevel = (UnityEngine.Object.Instantiate(this.multiplayerGamePrefab, Vector3.zero, Quaternion.identity) as GameObject);
		this.MultiGameHUD.SetActive(true);
		this.GameHUD.SetActive(false);
		if (this.knownTrackers.Count <= 0)
		{
			this.PauseScreen.SetActive(true);
			this.cState = GameState.Pause;
		}
		else
		{
			this.PauseScreen.SetActive(false);
			this.cState = GameState.Play;
		}
	}

	public void MultiPlayerGameOver(int _player1Score, int _player2Score)
	{
		base.GetComponent<AudioSource>().Play();
		// Stats come from MultiplayerController.instance, which must still exist here; the level
		// is destroyed only after they are copied.
		this.player1BestScore = MultiplayerController.instance.player1Points;
		this.player1BestPowerups = MultiplayerController.instance.player1Powerups;
		this.player1BestAccuracy = MultiplayerController.instance.player1Accuracy;
		this.player1BestTime = MultiplayerController.instance.player1Time;
		this.player2BestScore = MultiplayerController.instance.player2Points;
		this.player2BestPowerups = MultiplayerController.instance.player2Powerups;
		this.player2BestAccuracy = MultiplayerController.instance.player2Accuracy;
		this.player2BestTime = MultiplayerController.instance.player2Time;
		this.cState = GameState.Menu;
		UnityEngine.Object.Destroy(this.currentGameLevel);
		this.MultiGameHUD.SetActive(false);
		this.WinScreenMulti2.SetActive(true);
		this.CheckHighScores();
	}

	public void SingleMultiPlayerGameOver(int _player1Score)
	{
		base.GetComponent<AudioSource>().Play();
		// The single run's stats always come from MultiplayerController's player 1 fields, but
		// when player 1 still has the default name they go into the player 2 slots and are
		// credited to player2Name.
		if (this.player1Name != "Player 1")
		{
			this.player1BestScore = MultiplayerController.instance.player1Points;
			this.player1BestPowerups = MultiplayerController.instance.player1Powerups;
			this.player1BestAccuracy = MultiplayerController.instance.player1Accuracy;
			this.player1BestTime = MultiplayerController.instance.player1Time;
		}
		else
		{
			this.player2BestScore = MultiplayerController.instance.player1Points;
			this.player2BestPowerups = MultiplayerController.instance.player1Powerups;
			this.player2BestAccuracy = MultiplayerController.instance.player1Accuracy;
			this.player2BestTime = MultiplayerController.instance.player1Time;
		}
		this.cState = GameState.Menu;
		UnityEngine.Object.Destroy(this.currentGameLevel);
		this.MultiGameHUD.SetActive(false);
		this.WinScreenMulti1.SetActive(true);
		this.CheckHighScores();
	}

	private void NextPlayer()
	{
		this.MultiplayerIntermissionScreen.SetActive(false);
		MultiplayerController.instance.intermission = false;
		this.cState = GameState.Play;
	}

	/// <summary>
	/// Stores names in upper case. Empty input or the default name clears the slot, and a new name
	/// counts as an added player only when the slot held the default. Example: with both names
	/// default and numPlayers 0, entering ann sets the name to ANN, numPlayers to 1 and hides the
	/// button. The raw input is compared with the stored upper-case name, so entering ann again
	/// reruns this branch without changing the count.
	/// </summary>
	private void SetPlayer1(string _name)
	{
		if (_name == string.Empty || _name == "Player 1")
		{
			this.ResetPlayer1();
		}
		else if (_name != this.player1Name && _name != "Player 1")
		{
			if (this.player1Name == "Player 1")
			{
				this.numPlayers++;
			}
			this.player1Name = _name.ToUpper();
			this.enterANameButton.SetActive(false);
		}
	}

	/// <summary>
	/// Same rules as SetPlayer1, for the second name.
	/// </summary>
	private void SetPlayer2(string _name)
	{
		if (_name == string.Empty || _name == "Player 2")
		{
			this.ResetPlayer2();
		}
		else if (_name != this.player2Name && _name != "Player 2")
		{
			if (this.player2Name == "Player 2")
			{
				this.numPlayers++;
			}
			this.player2Name = _name.ToUpper();
			this.enterANameButton.SetActive(false);
		}
	}

	/// <summary>
	/// Acts only when a name was set, so the count drops once per cleared name; the clamp keeps it
	/// from going negative.
	/// </summary>
	private void ResetPlayer1()
	{
		if (this.player1Name != "Player 1")
		{
			this.player1Name = "Player 1";
			this.player1NameLabel.text = "Player 1";
			this.player1NameLabel_Single.text = "Player 1";
			this.numPlayers--;
			if (this.numPlayers < 1)
			{
				this.numPlayers = 0;
				this.enterANameButton.SetActive(true);
			}
		}
	}

	private void ResetPlayer2()
	{
		if (this.player2Name != "Player 2")
		{
			this.player2Name = "Player 2";
			this.player2NameLabel.text = "Player 2";
			this.numPlayers--;
			if (this.numPlayers < 1)
			{
				this.numPlayers = 0;
				this.enterANameButton.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Keys must match SaveHighScores; missing keys yield 0 and TOP DOG, which replace the field
	/// initializers.
	/// </summary>
	private void LoadHighScores()
	{
		this.oldSinglePlayerBestScore = PlayerPrefs.GetFloat("oldSinglePlayerBestScore", 0f);
		this.singlePlayerBestScoreName = PlayerPrefs.GetString("singlePlayerBestScoreName", "TOP DOG");
		this.oldPlayerBestScore = PlayerPrefs.GetFloat("oldPlayerBestScore", 0f);
		this.playerBestScoreName = PlayerPrefs.GetString("playerBestScoreName", "TOP DOG");
		this.oldPlayerBestPowerups = PlayerPrefs.GetFloat("oldPlayerBestPowerups", 0f);
		this.playerBestPowerupsName = PlayerPrefs.GetString("playerBestPowerupsName", "TOP DOG");
		this.oldPlayerBestAccuracy = PlayerPrefs.GetFloat("oldPlayerBestAccuracy", 0f);
		this.playerBestAccuracyName = PlayerPrefs.GetString("playerBestAccuracyName", "TOP DOG");
		this.oldPlayerBestTime = PlayerPrefs.GetFloat("oldPlayerBestTime", 0f);
		this.playerBestTimeName = PlayerPrefs.GetString("playerBestTimeName", "TOP DOG");
	}

	/// <summary>
	/// Each category checks player 1 and then player 2 against the running record with a strict
	/// &gt;, so the higher of the two wins and player 1 keeps a tie. Example: record 5, both
	/// players 8: player 1 raises it to 8, and player 2's 8 is not greater. Results are saved even
	/// when nothing changed.
	/// </summary>
	private void CheckHighScores()
	{
		if (this.singlePlayerBestScore > this.oldSinglePlayerBestScore)
		{
			this.oldSinglePlayerBestScore = this.singlePlayerBestScore;
			this.singlePlayerBestScoreName = this.player1Name;
		}
		if (this.player1BestScore > this.oldPlayerBestScore)
		{
			this.oldPlayerBestScore = this.player1BestScore;
			this.playerBestScoreName = this.player1Name;
		}
		if (this.player2BestScore > this.oldPlayerBestScore)
		{
			this.oldPlayerBestScore = this.player2BestScore;
			this.playerBestScoreName = this.player2Name;
		}
		if (this.player1BestPowerups > this.oldPlayerBestPowerups)
		{
			this.oldPlayerBestPowerups = this.player1BestPowerups;
			this.playerBestPowerupsName = this.player1Name;
		}
		if (this.player2BestPowerups > this.oldPlayerBestPowerups)
		{
			this.oldPlayerBestPowerups = this.player2BestPowerups;
			this.playerBestPowerupsName = this.player2Name;
		}
		if (this.player1BestAccuracy > this.oldPlayerBestAccuracy)
		{
			this.oldPlayerBestAccuracy = this.player1BestAccuracy;
			this.playerBestAccuracyName = this.player1Name;
		}
		if (this.player2BestAccuracy > this.oldPlayerBestAccuracy)
		{
			this.oldPlayerBestAccuracy = this.player2BestAccuracy;
			this.playerBestAccuracyName = this.player2Name;
		}
		if (this.player1BestTime > this.oldPlayerBestTime)
		{
			this.oldPlayerBestTime = this.player1BestTime;
			this.playerBestTimeName = this.player1Name;
		}
		if (this.player2BestTime > this.oldPlayerBestTime)
		{
			this.oldPlayerBestTime = this.player2BestTime;
			this.playerBestTimeName = this.player2Name;
		}
		this.SaveHighScores();
	}

	private void SaveHighScores()
	{
		PlayerPrefs.SetFloat("oldSinglePlayerBestScore", this.oldSinglePlayerBestScore);
		PlayerPrefs.SetString("singlePlayerBestScoreName", this.singlePlayerBestScoreName);
		PlayerPrefs.SetFloat("oldPlayerBestScore", this.oldPlayerBestScore);
		PlayerPrefs.SetString("playerBestScoreName", this.playerBestScoreName);
		PlayerPrefs.SetFloat("oldPlayerBestPowerups", this.oldPlayerBestPowerups);
		PlayerPrefs.SetString("playerBestPowerupsName", this.playerBestPowerupsName);
		PlayerPrefs.SetFloat("oldPlayerBestAccuracy", this.oldPlayerBestAccuracy);
		PlayerPrefs.SetString("playerBestAccuracyName", this.playerBestAccuracyName);
		PlayerPrefs.SetFloat("oldPlayerBestTime", this.oldPlayerBestTime);
		PlayerPrefs.SetString("playerBestTimeName", this.playerBestTimeName);
		// Writes the changed preferences to disk now, not only when the application quits.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Registers a newly visible tracker. In the Menu state only the list changes; otherwise
	/// MultiplayerController, if present, is told and the match resumes at timeScale 1.
	/// </summary>
	public void TrackerFound(GameObject go)
	{
		if (!this.knownTrackers.Contains(go))
		{
			this.knownTrackers.Add(go);
		}
		if (this.cState == GameState.Menu)
		{
			return;
		}
		if (MultiplayerController.instance != null)
		{
			MultiplayerController.instance.FoundTracker();
		}
		if (this.knownTrackers.Count <= 0)
		{
			this.PauseScreen.SetActive(true);
			this.cState = GameState.Pause;
			Time.timeScale = 0f;
		}
		else
		{
			// A tracker whose name contains DOLLAR keeps the pause screen up when there is no
			// MultiplayerController, even though the state still becomes Play.
			if (go.name.Contains("DOLLAR") && MultiplayerController.instance == null)
			{
				this.PauseScreen.SetActive(true);
			}
			else
			{
				this.PauseScreen.SetActive(false);
			}
			this.cState = GameState.Play;
			Time.timeScale = 1f;
		}
	}

	/// <summary>
	/// Removes a lost tracker and pauses only when none remain: with two visible and one lost the
	/// count is 1 and play goes on. This method never sets Time.timeScale.
	/// </summary>
	public void TrackerLost(GameObject go)
	{
		if (this.knownTrackers.Contains(go))
		{
			this.knownTrackers.Remove(go);
		}
		if (this.cState == GameState.Menu)
		{
			return;
		}
		if (MultiplayerController.instance != null)
		{
			MultiplayerController.instance.LostTracker();
		}
		if (this.knownTrackers.Count <= 0)
		{
			this.PauseScreen.SetActive(true);
			this.cState = GameState.Pause;
		}
		else
		{
			this.PauseScreen.SetActive(false);
			this.cState = GameState.Play;
		}
	}
}
