/*
 * Runs the flow of an AR basketball game. SpawnLevel creates a level from the levels prefabs,
 * hoops join the hoops list through AddHoop, MadeShot scores hoops and takes them off the list,
 * and AdvanceStage either moves through the three tutorial stages of level 0 or shows the win
 * screen. FoundTracker and LostTracker keep knownTrackers up to date and switch cState between
 * Play and Pause. Level 8 has a timer: Update counts finalSeconds down only while a tracker is
 * seen. High scores and the highest level beaten are saved in PlayerPrefs under keys built from
 * the level name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vuforia;

public class Basketball_MainController : MonoBehaviour
{
	/// <summary>
	/// Set in Start, so it stays null until this component has started; other scripts reach the
	/// controller through it.
	/// </summary>
	static public Basketball_MainController instance;

	public enum GameState
	{
		Pause,
		Play,
		Menu
	}
	
	/// <summary>
	/// cState is the requested state and lState the last one applied. Update calls ChangeState
	/// whenever the two differ, and ChangeState only copies cState into lState.
	/// </summary>
	public GameState cState;
	public GameState lState;

	public void QuitToMainApplication ()
	{
		Application.LoadLevel(0);
	}

	public GameObject arCamera;

	public AudioClip stampSound, tutorialLevelSwitchSound;
	public AudioClip[] songs;
	/// <summary>
	/// Loaded from PlayerPrefs in Start. HighScore only ever raises it, then saves it.
	/// </summary>
	public int maxLevelBeaten;

	public int score;
	public GameObject player1Object;
	public UIPanel targetIndicatorPanel;


	private GameObject[] level2Hoops;
	private GameObject[] level3Hoops;
	/// <summary>
	/// Counts the shots scored in the current tutorial stage. MadeShot and ActivateCheck use
	/// tutorialShots - 1 as an index into shotSprites and shotXSprites, so those lists need an
	/// entry for each counted shot.
	/// </summary>
	private int tutorialShots;
	private bool finalLevelActive;

	public PlayerProfile activePlayer;

	public GameObject WinScreen, PlayerReadyPanel, MainMenuScreen, PauseScreen, HudElements, DemoOverScreen;
	public UILabel scoreLabel, countdownLabel;
	public List<GameObject> hoops = new List<GameObject>();
	public PointSensor shotXToActivate;
	public LevelNineMonster shotXToActivateFinal;
	public GameObject CoverStartButton, SoloPlayButton, StampAnimation;
	public GameObject helpTextLabel;
	public GameObject finalLevelText;

	/// <summary>
	/// Stays -1 until SpawnLevel (one player or none) or NextPlayer sets it.
	/// </summary>
	public int playerTurnIndex = -1;
	public bool helperArrowsOn = true;

	/// <summary>
	/// Countdown for level 8, in seconds. SetCountdown sets it and Update decreases it.
	/// </summary>
	public float finalSeconds = 15f;
	
	public GameObject[] levels;
	public GameObject currentLevel;

	public int currentLevelIndex, tutorialIndex;
	public List<PlayerProfile> playerList = new List<PlayerProfile>();
	public int playerCount = -1;

	private Vector3 defaultGravity;

	public List<UISprite> shotSprites = new List<UISprite>();
	public List<GameObject> shotXSprites = new List<GameObject>();
	public List<SkinnedMeshRenderer> finalLevelMonsterSkins = new List<SkinnedMeshRenderer>();

	/// <summary>
	/// These defaults are also the fallbacks used when loading from PlayerPrefs and when HighScore
	/// compares scores, so a run has to beat 25000 to be stored.
	/// </summary>
	public string currentLevelHighScorePlayer = "Top Dog";
	public int currentLevelHighScore = 25000;

	void Start ()
	{
		Basketball_MainController.instance = this;

		maxLevelBeaten = PlayerPrefs.GetInt("maxLevelBeaten", 0);

		// Physics.gravity is shared by every scene, so the old value is kept here for OnDestroy to
		// put back.
		defaultGravity = Physics.gravity;

		// A downward pull of 45, against Unity's default of 9.81.
		Physics.gravity = -Vector3.up * 45;
	}

	void OnDestroy ()
	{
		Physics.gravity = defaultGravity;
	}

	/// <summary>
	/// Image targets seen right now. While the list is empty, play can't resume and the level 8
	/// timer is frozen.
	/// </summary>
	public List<GameObject> knownTrackers = new List<GameObject>();

	void Update ()
	{
		if(cState != lState)
		{
			ChangeState();
		}

		UpdateValues();

		if(currentLevelIndex == 8)
		{
			// The timer only runs while at least one target is tracked.
			if(knownTrackers.Count > 0)
				finalSeconds -= Time.deltaTime;

			if(finalSeconds <= 0f)
			{
				// Setting the timer to 10000 stops this branch from firing again on the next
				// frame, so AdvanceStage runs once. SetCountdown sets a new value.
				finalSeconds = 10000f;
				AdvanceStage();
			}
		}
	}

	/// <summary>
	/// A profile already in the list is not added again. activePlayer is always reset to the first
	/// entry. The cover button hides once anyone has joined, and solo play is offered only when
	/// there are zero or one players.
	/// </summary>
	public void AddPlayer (GameObject go)
	{
		if(!playerList.Contains(go.GetComponent<PlayerProfile>()))
		{
			playerList.Add(go.GetComponent<PlayerProfile>());
			activePlayer = playerList[0];
		}

		if(playerList.Count >= 1)
		{
			CoverStartButton.SetActive(false);
		}
		else
		{
			CoverStartButton.SetActive(true);
		}
		
		if(playerList.Count > 1)
		{
			SoloPlayButton.SetActive(false);
		}
		else
		{
			SoloPlayButton.SetActive(true);
		}
	}

	/// <summary>
	/// Same button rules as AddPlayer. If the list becomes empty, activePlayer keeps the profile
	/// that was just removed.
	/// </summary>
	public void RemovePlayer (GameObject go)
	{
		if(playerList.Contains(go.GetComponent<PlayerProfile>()))
		{
			playerList.Remove(go.GetComponent<PlayerProfile>());

			if(playerList.Count > 0)
			{
				activePlayer = playerList[0];
			}
		}

		if(playerList.Count >= 1)
		{
			CoverStartButton.SetActive(false);
		}
		else
		{
			CoverStartButton.SetActive(true);
		}
		
		if(playerList.Count > 1)
		{
			SoloPlayButton.SetActive(false);
		}
		else
		{
			SoloPlayButton.SetActive(true);
		}
	}

	void ResetTour ()
	{
		currentLevelIndex = 0;
	}
	
	/// <summary>
	/// Only starts play with zero or one players. With nobody registered, it first asks
	/// player1Object to register as "Player1" through SendMessage.
	/// </summary>
	void StartTour ()
	{
		score = 0;
		tutorialIndex = 0;
		tutorialShots = 0;

		if(playerList.Count <= 1)
		{
			if(playerList.Count == 0)
			{
				player1Object.SendMessage ("SetMyPlayer", "Player1");
			}

			SpawnLevel(0);
		}
	}

	/// <summary>
	/// Returns to the menu: it removes the level, puts back the menu track, clears the counters and
	/// hides the HUD. It only resets the player object if that object is the first player.
	/// </summary>
	public void QuitGame ()
	{
		if(currentLevel != null)
			Destroy(currentLevel);
		if(GetComponent<AudioSource>().clip != songs[0])
		{
			GetComponent<AudioSource>().clip = songs[0];
			GetComponent<AudioSource>().Play();
		}

		if(playerList.Count > 0 && playerList[0].playerName == "Player1")
		{
			player1Object.SendMessage ("ResetMyPlayer");
		}

		currentLevelIndex = 0;
		score = 0;
		tutorialIndex = 0;
		tutorialShots = 0;
		StampAnimation.GetComponent<Animation>().Stop();
		HideAllScreens();
		MainMenuScreen.SetActive(true);
		HudElements.SetActive(false);
		
		cState = GameState.Menu;
	}

	/// <summary>
	/// Clears what the last level left behind, such as balls tagged "Ball", shot icons and monster
	/// skins. It empties hoops so the new level's hoops can register again through AddHoop. It
	/// starts in Play if a target is tracked, otherwise in Pause.
	/// </summary>
	public void SpawnLevel (int _levelIndex)
	{
		currentLevelIndex = _levelIndex;
		finalLevelText.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
				
		if(currentLevel != null)
			Destroy(currentLevel);

		GameObject[] shots = GameObject.FindGameObjectsWithTag("Ball");

		foreach(GameObject bb in shots)
			Destroy(bb);

		foreach(UISprite shotS in shotSprites)
		{
			shotS.enabled = false;
		}

		foreach(GameObject sxsprite in shotXSprites)
		{
			sxsprite.GetComponent<UISprite>().enabled = false;
		}

		foreach(SkinnedMeshRenderer _SMR in finalLevelMonsterSkins)
		{
			if(_SMR != null)
				_SMR.enabled = false;
		}

		hoops = new List<GameObject>();
		StampAnimation.GetComponent<Animation>().Stop();
		// Moves the stamp 100 units along x, out of the way until MadeShot places it again.
		StampAnimation.transform.position += Vector3.right * 100f;

		HudElements.SetActive(true);
		if(knownTrackers.Count > 0)
		{
			cState = GameState.Play;
			this.PauseScreen.SetActive(false);
		}
		else
		{
			this.PauseScreen.SetActive(true);
			cState = GameState.Pause;
		}
		MainMenuScreen.SetActive(false);
		
		currentLevel = Instantiate (levels[currentLevelIndex]) as GameObject;
		// Removing "(Clone)" makes the name match the PlayerPrefs keys and the "Level" + number
		// format that HighScore parses.
		currentLevel.name = currentLevel.name.Replace("(Clone)", string.Empty);

		if(playerList.Count <= 1)
		{
			playerTurnIndex = 0;
		}

		// The tutorial shows three shot slots. It looks up the hoops for the later tutorial stages
		// now, while they are in the scene. It returns early, so no high score is loaded here.
		if(currentLevelIndex == 0) //Unity's Level Zero
		{
			if(GetComponent<AudioSource>().clip != songs[0])
			{
				GetComponent<AudioSource>().clip = songs[0];
				GetComponent<AudioSource>().Play();
			}
			shotSprites[0].enabled = true;
			shotSprites[1].enabled = true;
			shotSprites[2].enabled = true;
			
			foreach(GameObject sxsprite in shotXSprites)
			{
				sxsprite.GetComponent<UISprite>().enabled = false;
			}
			level2Hoops = new GameObject[4];
			level3Hoops = new GameObject[3];
			level2Hoops = GameObject.FindGameObjectsWithTag("Level2Hoops");
			level3Hoops = GameObject.FindGameObjectsWithTag("Level3Hoops");

			helpTextLabel.GetComponent<UILabel>().text = "Make 3 hoops to move on!";
			helpTextLabel.GetComponent<UILabel>().effectDistance = new Vector2(5, 5);
			helpTextLabel.GetComponent<Animation>().Play();
			return;
		}
		else if(currentLevelIndex == 8) //Unity's Final Level
		{
			GetComponent<AudioSource>().clip = songs[1];
			GetComponent<AudioSource>().Play();
			finalLevelText.GetComponent<Animation>().Play();
			currentLevelHighScorePlayer = PlayerPrefs.GetString (currentLevel.name + "HighScorePlayer", "Top Dog");
			currentLevelHighScore = PlayerPrefs.GetInt (currentLevel.name + "HighScore", 25000);
			return;
		}

		if(GetComponent<AudioSource>().clip != songs[0])
		{
			GetComponent<AudioSource>().clip = songs[0];
			GetComponent<AudioSource>().Play();
		}

		// The count is however many hoops have called AddHoop since the list was reset above.
		helpTextLabel.GetComponent<UILabel>().text = "Find and score " + hoops.Count + " hoops to move on!";
		helpTextLabel.GetComponent<UILabel>().effectDistance = new Vector2(5, 5);
		helpTextLabel.GetComponent<Animation>().Play();
		currentLevelHighScorePlayer = PlayerPrefs.GetString (currentLevel.name + "HighScorePlayer", "Top Dog");
		currentLevelHighScore = PlayerPrefs.GetInt (currentLevel.name + "HighScore", 25000);
	}
	
	/// <summary>
	/// Ignores duplicates. The list holds the hoops still to be scored in this level.
	/// </summary>
	public void AddHoop (GameObject go)
	{
		if(!hoops.Contains(go))
		{
			hoops.Add(go);
		}
	}
	


	/// <summary>
	/// Has three paths: tutorial (level 0), final level (8), and normal levels. The tutorial and
	/// normal paths move the stamp animation to the scored icon. The final-level path moves it to
	/// the monster's icon.
	/// </summary>
	public void MadeShot (GameObject _hoop, int _points)
	{
		if (currentLevelIndex == 0) //Unity's Level Zero
		{
			if (tutorialIndex == 0)
			{
				// Tutorial stage 0 accepts any hoop up to three shots. Shots after the third are
				// ignored, so the delayed advance is only scheduled once.
				if (tutorialShots >= 3) //Level Zero, Zero
					return;
				
				shotXToActivate = _hoop.GetComponent<PointSensor> ();
				tutorialShots++;
				
				if (tutorialShots >= 3)
				{
					// For example, the third shot makes tutorialShots 3 and starts AdvanceStage
					// after 2.3 seconds.
					StartCoroutine (AdvanceAfterSeconds (2.3f));
				}
			}
			else if (tutorialIndex == 1 || tutorialIndex == 2)
			{
				// Stages 1 and 2 only count hoops that haven't been scored yet. Each hoop is
				// removed once scored, and an empty list schedules the advance.
				if (!hoops.Contains (_hoop))
					return;
				
				shotXToActivate = _hoop.GetComponent<PointSensor> ();
				tutorialShots++;
				
				hoops.Remove (_hoop);
				
				if (hoops.Count == 0)
				{
					StartCoroutine (AdvanceAfterSeconds (2.3f));
				}
			}
			
			// For example, the second counted shot puts the stamp over shotSprites[1].
			StampAnimation.transform.position = shotSprites[tutorialShots - 1].gameObject.transform.position;
			StampAnimation.GetComponent<Animation>().Stop();
			StampAnimation.GetComponent<Animation>().Play();

			score += _points;

			return;
		}
		else if (currentLevelIndex == 8) //Unity's Final Level
		{
			// On the final level every shot scores. The last monster's icon is crossed out before
			// the new monster becomes current.
			score += _points;

			if(shotXToActivateFinal != null)
			{
				shotXToActivateFinal.CrossOutMyIcon ();
			}
			
			shotXToActivateFinal = _hoop.GetComponent<LevelNineMonster>();
			StampAnimation.transform.position = shotXToActivateFinal.monsterIcon.transform.position;
			StampAnimation.GetComponent<Animation>().Stop();
			StampAnimation.GetComponent<Animation>().Play();
			return;
		}
		
		// On normal levels only hoops still in the list count. The last hoop's icon is crossed
		// out, and the final hoop advances the stage at once, with no delay.
		if (hoops.Contains (_hoop))
		{
			if(shotXToActivate != null)
			{
				shotXToActivate.CrossOutMyIcon ();
			}
			
			shotXToActivate = _hoop.GetComponent<PointSensor>();
			StampAnimation.transform.position = shotXToActivate.MyIcon.transform.position;
			StampAnimation.GetComponent<Animation>().Stop();
			StampAnimation.GetComponent<Animation>().Play();
			
			score += _points;

			hoops.Remove(_hoop);

			if(hoops.Count == 0)
			{
				AdvanceStage();
			}
		}
	}
	
	public void MissedShot ()
	{
	}
	
	/// <summary>
	/// Called every frame. The countdown shows whole seconds rounded up, so 2.1 shows as 3.
	/// </summary>
	void UpdateValues ()
	{
		scoreLabel.text = string.Empty + score;
		countdownLabel.text = string.Empty + Mathf.CeilToInt(finalSeconds);
	}
	
	/// <summary>
	/// On level 0, stage 0 goes to 1 and turns on the level2Hoops, stage 1 goes to 2 and turns on
	/// the level3Hoops and removes "Spotlights", and stage 2 finishes. Any other level finishes
	/// straight away. Finishing saves the high score, shows WinScreen and resets the score.
	/// </summary>
	public void AdvanceStage ()
	{
		if (currentLevelIndex == 0) //Unity's Level Zero
		{
			if(tutorialIndex == 0)
			{
				NGUITools.PlaySound (tutorialLevelSwitchSound);
				currentLevel.GetComponent<Animation>().Play("Level00Switches");
				tutorialIndex ++;

				foreach (GameObject go in level2Hoops)
				{
					if (go != null)
						go.SendMessage("TutorialHoop");
				}

				helpTextLabel.GetComponent<UILabel>().text = "Make all 4 baskets at least once to move on!";
				helpTextLabel.GetComponent<UILabel>().effectDistance = new Vector2(5, 5);
				helpTextLabel.GetComponent<Animation>().Play();
			}
			else if(tutorialIndex == 1)
			{
				foreach(UISprite shotS in shotSprites)
				{
					shotS.enabled = false;
				}

				foreach (GameObject go in level3Hoops)
				{
					if (go != null)
						go.SendMessage("TutorialHoop");
				}

				NGUITools.PlaySound (tutorialLevelSwitchSound);
				currentLevel.GetComponent<Animation>().Play("Level00SwitchesAgain");
				Destroy (GameObject.Find ("Spotlights"));
				tutorialIndex ++;

				helpTextLabel.GetComponent<UILabel>().text = "Let's go a little more urban!\nHit the objects to reveal hidden hoops!";
				helpTextLabel.GetComponent<UILabel>().effectDistance = new Vector2(5, 5);
				helpTextLabel.GetComponent<Animation>().Play();
			}
			else
			{
				foreach(UISprite shotS in shotSprites)
				{
					shotS.enabled = false;
				}

				tutorialIndex = 0;
				// HighScore must run before score is set to zero, because it reads score.
				HighScore();
				WinScreen.SetActive(true);
				score = 0;
				HudElements.SetActive(false);
			}

			foreach(GameObject sxsprite in shotXSprites)
			{
				sxsprite.GetComponent<UISprite>().enabled = false;
			}

			tutorialShots = 0;
		}
		else
		{
			foreach(UISprite shotS in shotSprites)
			{
				shotS.enabled = false;
			}
			
			foreach(GameObject sxsprite in shotXSprites)
			{
				sxsprite.GetComponent<UISprite>().enabled = false;
			}

			cState = GameState.Pause;
			tutorialShots = 0;
			tutorialIndex = 0;
			HighScore();
			WinScreen.SetActive(true);
			score = 0;
			countdownLabel.enabled = false;
			HudElements.SetActive(false);
		}
	}

	/// <summary>
	/// Wraps around. For example, with 3 players, index 2 goes to 0. playerList must not be empty.
	/// </summary>
	public void NextPlayer ()
	{
		playerTurnIndex ++;
		if(playerTurnIndex >= playerList.Count)
		{
			playerTurnIndex = 0;
		}

		activePlayer = playerList[playerTurnIndex];
	}

	/// <summary>
	/// The level moves forward only when the turn wraps back to the first player. The modulo loops
	/// it: with 9 levels, index 8 becomes 0. A lone player goes straight into the next level.
	/// Otherwise the ready panel is shown.
	/// </summary>
	public void NextRound ()
	{
		NextPlayer();
		if(playerTurnIndex == 0)
		{
			currentLevelIndex ++ ;
			currentLevelIndex %= levels.Length;
		}

		if(playerList.Count != 1)
		{
			PlayerReadyPanel.SetActive(true);
		}
		else
		{
			HideAllScreens();
			SpawnLevel(currentLevelIndex);
		}
	}

	public void GameOver ()
	{
	}

	/// <summary>
	/// In the tutorial it shows the X marks for shots 1 to tutorialShots. On other levels it
	/// crosses out the current hoop's or monster's icon and clears the reference, so MadeShot won't
	/// cross it out a second time. That reference must be set before this is called.
	/// </summary>
	public void ActivateCheck ()
	{
		NGUITools.PlaySound (stampSound);
		if (currentLevelIndex == 0) //Unity's Level Zero
		{
			shotXSprites[tutorialShots - 1].GetComponent<UISprite>().enabled = true;
			for(int i =1; i<=tutorialShots; i++)
			{
				shotXSprites[i-1].GetComponent<UISprite>().enabled = true;
			}
			
			return;
		}
		
		if (currentLevelIndex == 8)
		{
			shotXToActivateFinal.CrossOutMyIcon();
			shotXToActivateFinal = null;
		}
		else
		{
			shotXToActivate.CrossOutMyIcon();
			shotXToActivate = null;
		}
	}
	
	IEnumerator AdvanceAfterSeconds (float _seconds)
	{
		yield return new WaitForSeconds(_seconds);
		AdvanceStage();
		StopCoroutine("AdvanceAfterSeconds");
	}

	/// <summary>
	/// The stored record, or 25000 if none, is the bar to beat. The level number comes from the
	/// name: "Level3" becomes 3, plus 1 gives 4. A name without an integer after "Level" makes
	/// int.Parse throw. maxLevelBeaten is saved every time, even without a new record.
	/// </summary>
	void HighScore ()
	{
		bool _newRecord = score > PlayerPrefs.GetInt (currentLevel.name + "HighScore", 25000);
		if(_newRecord)
		{
			currentLevelHighScorePlayer = activePlayer.playerName;
			currentLevelHighScore = score;
		}

		int _currentLevel = int.Parse(currentLevel.name.Replace("Level", string.Empty)) + 1;
		Debug.LogWarning("NEW MAX LEVEL: " + _currentLevel);

		if(maxLevelBeaten < _currentLevel)
		{
			maxLevelBeaten = _currentLevel;
		}

		if(_newRecord)
		{
			PlayerPrefs.SetString (currentLevel.name + "HighScorePlayer", activePlayer.playerName);
			PlayerPrefs.SetInt (currentLevel.name + "HighScore", score);
		}
		PlayerPrefs.SetInt ("maxLevelBeaten", maxLevelBeaten);

		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Turns the countdown label back on, since AdvanceStage turns it off.
	/// </summary>
	public void SetCountdown (float _count)
	{
		countdownLabel.enabled = true;
		finalSeconds = _count;
	}
	
	/// <summary>
	/// Plays songs[1] for 44 seconds, then goes back to songs[0]. finalLevelActive is true while it
	/// runs.
	/// </summary>
	IEnumerator FinalLevelMusic()
	{
		finalLevelActive = true;
		GetComponent<AudioSource>().clip = songs[1];
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(44f);
		GetComponent<AudioSource>().clip = songs[0];
		GetComponent<AudioSource>().Play();
		finalLevelActive = false;
		StopCoroutine("FinalLevelMusic");
	}

	public void ChangeState ()
	{
		lState = cState;
	}

	public void HideAllScreens ()
	{
		WinScreen.SetActive (false);
		this.PauseScreen.SetActive (false);
	}

	/// <summary>
	/// A target that is already known returns early, so the help animations don't replay. While not
	/// in the menu, it resumes play. On level 8 it hides the help label and replays the final-level
	/// text instead.
	/// </summary>
	public void FoundTracker (GameObject go)
	{
		if(!knownTrackers.Contains(go))
		{
			knownTrackers.Add (go);
		}
		else
		{
			return;
		}

		if(knownTrackers.Count > 0)
		{
			if(cState != GameState.Menu)
			{
				cState = GameState.Play;
				if(currentLevelIndex != 8)
				{
					helpTextLabel.GetComponent<Animation>().Stop();
					helpTextLabel.GetComponent<Animation>().Play();
				}
				else
				{
					helpTextLabel.GetComponent<Animation>().Stop();
					helpTextLabel.transform.localScale = Vector3.zero;
					finalLevelText.GetComponent<Animation>().Play();
				}
				this.PauseScreen.SetActive(false);
			}
		}
		else
		{
			if(cState != GameState.Menu)
			{
				cState = GameState.Pause;
				if(!WinScreen.active)
					this.PauseScreen.SetActive(true);
			}
			arCamera.transform.position = Vector3.up * 100f;
			arCamera.transform.rotation = Quaternion.identity;
		}
	}

	/// <summary>
	/// Targets that aren't in the list are ignored. If others are still tracked, play continues.
	/// Once the last one is lost, play pauses, unless it is in the menu or the win screen is
	/// showing. The AR camera is also moved 100 units up with its rotation reset.
	/// </summary>
	public void LostTracker (GameObject go)
	{
		if(knownTrackers.Contains(go))
		{
			knownTrackers.Remove(go);
		}
		else
		{
			return;
		}

		if(knownTrackers.Count > 0)
		{
			if(cState != GameState.Menu)
			{
				cState = GameState.Play;
				if(currentLevelIndex != 8)
				{
					helpTextLabel.GetComponent<Animation>().Stop();
					helpTextLabel.GetComponent<Animation>().Play();
				}
				else
				{
					helpTextLabel.GetComponent<Animation>().Stop();
					helpTextLabel.transform.localScale = Vector3.zero;
					finalLevelText.GetComponent<Animation>().Play();
				}
				this.PauseScreen.SetActive(false);
			}
		}
		else
		{
			if(cState != GameState.Menu && !WinScreen.active)
			{
				cState = GameState.Pause;
				this.PauseScreen.SetActive(true);
			}
			arCamera.transform.position = Vector3.up * 100f;
			arCamera.transform.rotation = Quaternion.identity;
		}
	}

	public void ToggleMusic (bool _check)
	{
		this.gameObject.GetComponent<AudioSource>().enabled = _check;
	}

	public void ToggleArrows (bool _check)
	{
		helperArrowsOn = _check;
	}

	public void ToggleBallTarget (bool _check)
	{
		targetIndicatorPanel.enabled = _check;
	}
}
