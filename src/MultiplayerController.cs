using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the swipe-to-kick game: counts down each turn, spawns balls and powerups, and keeps points
/// and accuracy for each player.
/// </summary>
public class MultiplayerController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so it is null until this component has started; MultiplayerPowerup reads
	/// and writes through it.
	/// </summary>
	public static MultiplayerController instance;
	
	//! Different parts of the multiplayer game
	public enum MultiplayerState
	{
		PreGame1=0, //! Pre-game 1st round
		Player1Turn, //! Player 1's turn
		Intermission, //! Break between round 1 and 2
		PreRound2, //! Pre-game 2nd round
		Player2Turn, //! Player 2's turn
		EndGame, //! Game over
	};
	//! State variable for the multiplayer game
	public MultiplayerState mState = MultiplayerState.Player1Turn;
	public int player1Points = 0;
	public int player2Points = 0;
	
	public float player1Powerups = 0;
	public float player2Powerups = 0;
	public float shotsTaken = 0;
	public float shotsMade = 0;
	
	public float player1Accuracy = 0;
	public float player2Accuracy = 0;
	
	//! The amount of time left before a state change
	public float timeTillNextState = 30f;
	//! Original amount of time player 1 gets
	public float player1Time = 45f;
	//! Original amount of time player 2 gets
	public float player2Time = 45f;
	
	//! Whether or not game is in intermission
	public bool intermission = false;
	//! A the vector in which the ball will travel
	public Vector3 ballVector;
	//! Magnitude of the ball vector
	public float swipeForce = 5f;
	//! Whether the ball is respawning, preventing other from other balls from spawning as well
	private bool spawningNewBall = false;
	//! The ball prefab
	public GameObject ballPrefab;
	//! The current active ball
	private GameObject currentBall;
	//! Where the ball spawns in the game
	public Transform ballSpawn;	
	//! The goalie
	public MultiplayerGoalie goalie;
	
	//! The sound a crowd makes
	public AudioClip crowdCheersSound;
	//! The air horn sound
	public AudioClip airHornSound;
	
	//! The powerup prefabs
	public GameObject powerupPrefab;
	//! Whether or not the next ball will be a fire ball
	private bool megaBallPowerup = false;
	//! Whether or not the next ball will be an ice ball
	private bool nextBallIsFreezeBall = false;
	//! Three balls will be frozen
	private int freezeBallsLeft = 0;
	//! It's no fun to get too many powerups in a row so if the last one given was the time bonus, the next one cannot be
	public bool lastPowerupWasTime = false;
	//! How long before the next powerup should spawn
	private float nextPowerup = 5f;
	//! The sound played when kicking a fire ball
	public AudioClip fireBallSound;
	
	//! The scoreboard
	public UILabel scoreLabel;
	//! The visible timer
	public UILabel timerLabel;
	//! The alarm clock animation object
	public GameObject alarmClock;
	//! The opening animation played at the start of each round
	public GameObject introAnimation;
	//! The soccer ball animation
	public GameObject hudSoccerBall;
	//! The alarm clock tick tock audio
	public AudioSource tickTockAudio;
	//! The flaming ball particles
	public GameObject firePlasma;
	//! The icy ball particles
	public GameObject icePlasma;
	
	// Use this for initialization
	void Start ()
	{	
		// Assigned before ResetBall and StartHUD, so anything spawned here can already reach the
		// instance.
		instance = this;
		ResetBall();
		StartHUD();
		// The intro plays only if a tracker is already known; otherwise FoundTracker starts it
		// later.
		if (Soccer_MainController.instance.knownTrackers.Count>0)
			introAnimation.GetComponent<Animation>().Play();
	}
	
	void OnEnable()
    {
        FingerGestures.OnDragMove += OnDragMove;
		FingerGestures.OnDragEnd += OnDragEnd;
    }
	
	void OnDisable()
    {
        FingerGestures.OnDragMove -= OnDragMove;
		FingerGestures.OnDragEnd -= OnDragEnd;
		
		if (firePlasma)
			firePlasma.SetActive(true);
		if (icePlasma)
			icePlasma.SetActive(true);
    }
	
	void OnDragMove( Vector2 _fingerPos, Vector2 _delta )
	{
		Vector3 direction1 = Camera.main.transform.right;
		Vector3 direction2 = Camera.main.transform.forward;
		
		// The raw drag length is kept before normalizing because it sets the lift: a 40-pixel drag
		// gives ballVector.y = 5.
		float delta = _delta.magnitude; // backup
		_delta.Normalize();
		
		// After normalizing, the horizontal aim depends only on the drag direction, scaled by 75
		// along the camera's right and forward axes.
		direction1 *= (_delta.x*75);
		direction2 *= (_delta.y*75);
		
		ballVector = direction1 + direction2;
		ballVector.y = delta/8;
	}
	
	void OnDragEnd( Vector2 _fingerPos )
	{
		// Swipes during the 0.5 s cooldown are ignored, so one ball is not kicked or counted
		// twice.
		if (spawningNewBall)
			return;
		
		// Swipes in the pre-round states are not counted as shots.
		if (mState == MultiplayerState.PreGame1 || mState == MultiplayerState.PreRound2)
			return;
		
		// Counted before the kick, so the accuracy divisor in AddPoint is at least 1 once a shot
		// has been taken.
		shotsTaken++;
		
		if (megaBallPowerup)
		{
			currentBall.GetComponent<MultiplayerBall>().MakeFireball();
			NGUITools.PlaySound(fireBallSound,.4f);
			// The fireball impulse is 1.5 times the normal one: with swipeForce 5, ballVector is
			// scaled by 7.5 instead of 5.
			currentBall.GetComponent<Rigidbody>().AddForce(ballVector*swipeForce*1.5f, ForceMode.Impulse);
		}
		else
			currentBall.GetComponent<Rigidbody>().AddForce(ballVector*swipeForce, ForceMode.Impulse);
		
		if (nextBallIsFreezeBall)
		{
			// Each kick uses one of the three charges set in AddPowerup; the ice particles turn
			// off when the last charge is spent.
			freezeBallsLeft--;
			currentBall.GetComponent<MultiplayerBall>().MakeIceball();
			if (freezeBallsLeft<=0)
			{
				nextBallIsFreezeBall = false;
				icePlasma.SetActiveRecursively(false);
			}
		}
		
		hudSoccerBall.GetComponent<Animation>().Play();
		
		// Warn the goalie if the ball is heading for the goal
		RaycastHit hit;
		// Cast from the ball along the kick direction; only a hit on a "Goal" collider alerts the
		// goalie.
		if (Physics.Raycast(new Ray(currentBall.transform.position, ballVector), out hit))
		{
			Debug.DrawLine(currentBall.transform.position, hit.point, Color.cyan, 5);
			
			if (hit.collider.tag == "Goal")
				goalie.BallIncoming(hit.point);
		}
		
		StartCoroutine("NewBallCooldown");
	}
	
	// Update is called once per frame
	void Update ()
	{
		// HUD
		ManageHUD();
		
		// Replaces a ball destroyed elsewhere, so there is always a ball to kick.
		if (currentBall==null)
			ResetBall();
		
		// Start Actual Gameplay and Manage State Switches
		if (Soccer_MainController.instance.cState!=Soccer_MainController.GameState.Pause
			&& timeTillNextState > 0 
			&& mState!=MultiplayerState.PreGame1
			&& mState!=MultiplayerState.PreRound2)
		{
			// Both timers stop while paused and in the pre-round states. The intermission sets
			// Pause, so the clock stops there too.
			timeTillNextState -= Time.deltaTime;	
			nextPowerup -= Time.deltaTime;
		}
		// Once the clock runs out this is called every frame; SwitchStates returns at once while
		// intermission is set.
		if (timeTillNextState <= 0 
			&& mState!=MultiplayerState.PreGame1
			&& mState!=MultiplayerState.PreRound2)
		{
			SwitchStates();
		}
		
		// Spawn Powerups
		if (nextPowerup <= 0)
		{
			// Integer Random.Range excludes the max, so x falls in -35..34 and z in -90..89, at
			// ground height.
			Vector3 pos = new Vector3(Random.Range(-35,35), 0, Random.Range(-90,90));
			Instantiate(powerupPrefab, pos, Quaternion.identity);
			nextPowerup = 5f;
		}
	}
	
	/////////////////
	// HUD MANAGER //
	/////////////////
	void StartHUD()
	{
		// Find HUD Objects
		scoreLabel = GameObject.Find("M_Score").GetComponent<UILabel>();
		timerLabel = GameObject.Find("M_Timer").GetComponent<UILabel>();
		alarmClock = GameObject.Find("AlarmClock");
		introAnimation = GameObject.Find("OpeningAnimation");
		hudSoccerBall = GameObject.Find("HUD_Soccerball");
		firePlasma = GameObject.Find("FirePowerup");
		icePlasma = GameObject.Find("IcePowerup");
		
		// Disable particles for powerups
		firePlasma.SetActiveRecursively(false);
		icePlasma.SetActiveRecursively(false);
	}
	void ManageHUD()
	{
		// Print stats to screen
		if (mState == MultiplayerState.Player1Turn)
			scoreLabel.text = "Score: " + player1Points.ToString("F0");
		else
			scoreLabel.text = "Score: " + player2Points.ToString("F0");
		
		// Change timer accordingly
		if (timeTillNextState > 20f)
		{
			// NGUI colour tags: "[-]" keeps the default colour above 20 s, yellow shows from 20 to
			// 10, and red shows below 10. The number is appended at the end.
			timerLabel.text = "[-]";
		}
		if (timeTillNextState >= 10f && timeTillNextState <= 20f)
		{
			timerLabel.text = "[fff000]";
		}
		if (timeTillNextState < 10f)
		{
			timerLabel.text = "[ff0000]";
			
			// The alarm runs only during active turns, never in intermission or pre-round.
			if (!alarmClock.GetComponent<Animation>().isPlaying
				&& mState!=MultiplayerState.Intermission
				&& mState!=MultiplayerState.PreGame1
				&& mState!=MultiplayerState.PreRound2)
			{
				alarmClock.GetComponent<Animation>().Play();
				tickTockAudio.Play();
			}
		}
		else
		{
			if (alarmClock.GetComponent<Animation>().isPlaying)
			{
				alarmClock.GetComponent<Animation>().Stop();
				tickTockAudio.Stop();
				
				// If we stopped the animation, make all clock number invisible then the proper one back again
				foreach (UISprite s in alarmClock.GetComponentsInChildren<UISprite>())
				{
					s.enabled = false;
					if (s.name.Contains("0"))
						s.enabled = true;
				}
			}
		}
		
		// F0 rounds, so 9.6 s already shows red but reads "10".
		timerLabel.text += timeTillNextState.ToString("F0");
	}
	
	/////////////////////
	// STATE MANAGMENT //
	/////////////////////
	void SwitchStates()
	{
		// No transition happens while intermission is true.
		if (intermission)
			return;
		
		if (mState == MultiplayerState.PreGame1)
		{
			mState = MultiplayerState.Player1Turn;
		}
		else if (mState == MultiplayerState.Player1Turn)
		{
			// Accuracy is a percentage: 3 goals from 4 shots gives 75. With zero shots it gives 0
			// instead of dividing by zero.
			player1Accuracy = shotsTaken > 0 ? shotsMade/shotsTaken*100f : 0f;
            // Resetting the counters starts player 2's accuracy fresh.
            shotsTaken = shotsMade = 0;

            NGUITools.PlaySound(airHornSound, 0.4f);

            // With one player, the game ends after the first turn.
            if (Soccer_MainController.instance.numPlayers == 1)
            {
                mState = MultiplayerState.EndGame;

                Soccer_MainController.instance.SingleMultiPlayerGameOver(player1Points);
                return;
            }
            else
            {
                mState = MultiplayerState.Intermission;
                intermission = true;
                Soccer_MainController.instance.MultiplayerIntermissionScreen.SetActiveRecursively(true);
                // Pause stops the countdown in Update until the state changes.
                Soccer_MainController.instance.cState = Soccer_MainController.GameState.Pause;
            }
		}
		// Need To Wait
		else if (mState == MultiplayerState.Intermission)
		{
			tickTockAudio.Stop();
			// Round 2 always starts at 45 s, whatever player2Time holds.
			timeTillNextState = 45f;
			mState = MultiplayerState.PreRound2;
			introAnimation.GetComponent<Animation>().Play();
		}
		// Need To wait for set up
		else if (mState == MultiplayerState.PreRound2)
		{
			mState = MultiplayerState.Player2Turn;
			timeTillNextState = 45f;
			intermission = false;
			// Round 2 starts with a full 5 s wait before the first powerup.
			nextPowerup = 5f;
		}
		else if (mState == MultiplayerState.Player2Turn)
		{
			player2Accuracy = shotsTaken > 0 ? shotsMade/shotsTaken*100f : 0f;
			NGUITools.PlaySound(airHornSound, 0.4f);
			tickTockAudio.Stop();
			// Keeps SwitchStates returning early on every frame after the game ends.
			intermission = true;
			mState = MultiplayerState.EndGame;
			Soccer_MainController.instance.MultiPlayerGameOver(player1Points, player2Points);
		}
	}
	
	/// <summary>
	/// _type must be exactly "Time", "Mega" or "Ice"; any other value only counts as a pickup.
	/// </summary>
	public void AddPowerup(string _type)
	{
		// Pickups are counted only during a turn.
		if (mState == MultiplayerState.Player1Turn)
			player1Powerups++;
		if (mState == MultiplayerState.Player2Turn)
			player2Powerups++;
		
		//! Time Bonus
		if (_type=="Time")
		{
			if (mState == MultiplayerState.Player1Turn)
				player1Time+=5f;
			if (mState == MultiplayerState.Player2Turn)
				player2Time+=5f;
			
			// Extends the live countdown as well as the player's time total.
			timeTillNextState+=5f;
		}
		//! Mega Kick
		else if (_type=="Mega")
			StartCoroutine("MegaBall");
		//! Freeze Powerup
		else if (_type=="Ice")
		{
			nextBallIsFreezeBall = true;
			freezeBallsLeft = 3;
			icePlasma.SetActiveRecursively(true);
		}
	}
	
	public void AddPoint()
	{
		shotsMade++;
		if (mState == MultiplayerState.Player1Turn)
		{
			player1Points++;
			player1Accuracy = shotsMade/shotsTaken*100f;
		}
		if (mState == MultiplayerState.Player2Turn)
		{
			player2Points++;
			player2Accuracy = shotsMade/shotsTaken*100f;
		}
		NGUITools.PlaySound(crowdCheersSound, 0.4f);
		
		// The scoring ball is replaced at once.
		ResetBall();
	}
	
	IEnumerator MegaBall()
	{
		// Kicks within the next 5 s get the fireball boost.
		megaBallPowerup = true;
		firePlasma.SetActiveRecursively(true);
		yield return new WaitForSeconds(5f);
		megaBallPowerup = false;
		firePlasma.SetActiveRecursively(false);
		
		StopCoroutine("MegaBall");
	}
	
	public IEnumerator NewBallCooldown()
	{
		// Blocks OnDragEnd until the replacement ball exists.
		spawningNewBall = true;
		yield return new WaitForSeconds(0.5f);
		ResetBall();
		
		spawningNewBall = false;
		StopCoroutine("NewBallCooldown");
	}
	
	public void ResetBall()
	{
		// Make sure we don't spawn a ball on top of another
		RaycastHit hit;
		// Casts down from 5 units above the spawn point; a Ball-tagged collider found there is
		// destroyed first.
		if (Physics.Raycast(new Ray(ballSpawn.position+Vector3.up*5f, Vector3.down), out hit))
			if (hit.collider.tag=="Ball")
				Destroy(hit.collider.gameObject);
		
		// Spawn a new Ball
		currentBall = Instantiate(ballPrefab, ballSpawn.position, Quaternion.identity);
	}
	
	public void FoundTracker()
	{
        // The intro follows the tracker only in the pre-round states.
        if (mState == MultiplayerState.PreGame1 || mState == MultiplayerState.PreRound2)
			introAnimation.GetComponent<Animation>().Play();
	}
	
	public void LostTracker()
	{
        if (mState == MultiplayerState.PreGame1 || mState == MultiplayerState.PreRound2)
			introAnimation.GetComponent<Animation>().Stop();
	}
}
