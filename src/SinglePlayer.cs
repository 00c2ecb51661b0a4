/*
 * Runs a tap-driven single-player match between an ally side and an enemy side. Enabling the
 * component builds a fresh field and ball, finds the players by tag, gives the ball to the ally
 * goalie and starts the clock. Update ends the match after maxGameTimeSeconds, and GainPoint ends
 * it at pointsToWin or otherwise swaps sides. Taps while attacking start a pass or a shot, and
 * EnemyPassBall and EnemyShootForGoal start the enemy's kicks. All four kick coroutines share the
 * passingBall flag, so only one kick is in flight at a time, and each ends by parenting the ball
 * to a receiver's BallHolder child.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SinglePlayer : MonoBehaviour
{
	public enum PlayState
	{
		Attacking,
		Defending
	}

	/// <summary>
	/// Set in Start, which Unity runs after OnEnable, so it is still unassigned while the first
	/// StartNewGame runs.
	/// </summary>
	public static SinglePlayer instance;

	/// <summary>
	/// Attacking means the ally side holds the ball and taps are accepted; Defending blocks taps
	/// and makes GainPoint credit the enemy.
	/// </summary>
	public PlayState cState;

	public PlayState lState;

	public bool currentlyPlaying;

	public int playerScore;

	public int enemyScore;

	public int pointsToWin = 10;

	public float gameTime;

	public float maxGameTimeSeconds = 300f;

	public GameObject soccerBall;

	public GameObject soccerField;

	/// <summary>
	/// True while a kick coroutine waits for the ball to land; every kick coroutine returns at once
	/// while it is set.
	/// </summary>
	private bool passingBall;

	public GameObject allyGoalie;

	public GameObject enemyGoalie;

	public GameObject[] allyPlayers;

	public GameObject[] enemyPlayers;

	public GameObject activePlayer;

	public GameObject activeEnemy;

	public GameObject soccerBallPrefab;

	public GameObject soccerFieldPrefab;

	private void Start()
	{
		SinglePlayer.instance = this;
	}

	private void OnEnable()
	{
		this.StartNewGame();
		FingerGestures.OnTap += this.OnTap;
	}

	private void OnDisable()
	{
		FingerGestures.OnTap -= this.OnTap;
	}

	/// <summary>
	/// Destroys the spawned field and ball and zeroes scores, time and the kick flag, but leaves
	/// currentlyPlaying and the player references alone, so callers set those.
	/// </summary>
	private void ResetValues()
	{
		if (this.soccerBall != null)
		{
			UnityEngine.Object.Destroy(this.soccerBall);
		}
		if (this.soccerField != null)
		{
			UnityEngine.Object.Destroy(this.soccerField);
		}
		this.cState = PlayState.Attacking;
		this.playerScore = 0;
		this.enemyScore = 0;
		this.gameTime = 0f;
		this.passingBall = false;
	}

	private void Update()
	{
		if (this.currentlyPlaying)
		{
			this.gameTime += Time.deltaTime;
			if (this.gameTime >= this.maxGameTimeSeconds)
			{
				this.GameOver();
			}
		}
	}

	private void OnTap(Vector2 fingerPos)
	{
		// Taps are ignored outside a match and while defending, so the player can only pass or
		// shoot when attacking.
		if (!this.currentlyPlaying || this.cState == PlayState.Defending)
		{
			return;
		}
		Ray ray = Camera.main.ScreenPointToRay(fingerPos);
		RaycastHit raycastHit;
		if (!Physics.Raycast(ray, out raycastHit))
		{
			return;
		}
		// A collider carries one tag, so at most one of these two branches runs; a goal shot aims
		// at the exact hit point.
		if (raycastHit.collider.CompareTag("AllyPlayer"))
		{
			base.StartCoroutine(this.PassBallAlly(raycastHit.collider.gameObject));
		}
		if (raycastHit.collider.CompareTag("Goal"))
		{
			base.StartCoroutine(this.ShootForGoal(raycastHit.point));
		}
	}

	private void StartNewGame()
	{
		this.ResetValues();
		this.soccerField = (UnityEngine.Object.Instantiate(this.soccerFieldPrefab, Vector3.zero, Quaternion.identity) as GameObject);
		this.soccerBall = (UnityEngine.Object.Instantiate(this.soccerBallPrefab, Vector3.zero, Quaternion.identity) as GameObject);
		// The tag lookups run after the field prefab is spawned, so tagged players inside it are
		// included.
		this.allyPlayers = GameObject.FindGameObjectsWithTag("AllyPlayer");
		this.enemyPlayers = GameObject.FindGameObjectsWithTag("EnemyPlayer");
		this.allyGoalie = GameObject.FindGameObjectWithTag("AllyGoalie");
		this.enemyGoalie = GameObject.FindGameObjectWithTag("EnemyGoalie");
		// SetPlayerTo first clears flags on the current activePlayer, so activePlayer must be
		// non-null; pointing it at the goalie means the goalie is cleared and then re-marked.
		this.activePlayer = this.allyGoalie;
		this.activeEnemy = this.enemyGoalie;
		this.SetPlayerTo(this.allyGoalie);
		this.currentlyPlaying = true;
	}

	public void GainPoint()
	{
		if (this.cState == PlayState.Attacking)
		{
			this.playerScore++;
		}
		if (this.cState == PlayState.Defending)
		{
			this.enemyScore++;
		}
		// Example: attacking at 9–4, a point makes it 10–4 and, with pointsToWin 10, ends the
		// match instead of switching sides.
		if (this.playerScore >= this.pointsToWin || this.enemyScore >= this.pointsToWin)
		{
			this.GameOver();
		}
		else
		{
			this.SwitchSides();
		}
	}

	private void GameOver()
	{
		this.currentlyPlaying = false;
		// Stopping coroutines halts any kick in flight; ResetValues then clears passingBall, which
		// that kick would otherwise leave set.
		base.StopAllCoroutines();
		this.ResetValues();
	}

	public void SwitchSides()
	{
		if (this.cState == PlayState.Attacking)
		{
			this.cState = PlayState.Defending;
		}
		else if (this.cState == PlayState.Defending)
		{
			this.cState = PlayState.Attacking;
		}
		// Control returns to the ally goalie after each swap; SetPlayerTo attaches the ball to him
		// only when the new state is Attacking.
		this.SetPlayerTo(this.allyGoalie);
	}

	/// <summary>
	/// Moves control to _player: the outgoing player loses hasBall and playerControlled, and the
	/// incoming one always gains control but gets the ball only while attacking, when the ball is
	/// snapped to its BallHolder child.
	/// </summary>
	private void SetPlayerTo(GameObject _player)
	{
		this.activePlayer.GetComponent<AllyPlayer>().hasBall = false;
		this.activePlayer.GetComponent<AllyPlayer>().playerControlled = false;
		this.activePlayer = _player;
		if (this.cState == PlayState.Attacking)
		{
			this.soccerBall.transform.parent = this.activePlayer.transform.Find("BallHolder");
			this.soccerBall.transform.localPosition = Vector3.zero;
			this.activePlayer.GetComponent<AllyPlayer>().hasBall = true;
		}
		this.activePlayer.GetComponent<AllyPlayer>().playerControlled = true;
	}

	public void EnemyPassBall(GameObject _player)
	{
		base.StartCoroutine(this.PassBallEnemy(_player));
	}

	/// <summary>
	/// Passes from the active ally to _player. Flight time is distance × 0.05 seconds, so 30 units
	/// gives 1.5 s. The same value goes to KickBall and to the wait, and after the wait the ball is
	/// snapped to the receiver, who becomes the controlled player holding it.
	/// </summary>
	private IEnumerator PassBallAlly(GameObject _player)
	{
		if (this.passingBall)
		{
			yield break;
		}
		this.passingBall = true;
		this.activePlayer.GetComponent<AllyPlayer>().hasBall = false;
		this.soccerBall.transform.parent = null;
		float kickDistance = Vector3.Distance(this.activePlayer.transform.position, _player.transform.position);
		bool doesArc = false;
		// Random.value lies in [0, 1], so about half of all kicks are arced.
		if (UnityEngine.Random.value >= 0.5f)
		{
			doesArc = true;
		}
		this.soccerBall.GetComponent<Ball>().KickBall(kickDistance * 0.05f, _player.transform.Find("BallHolder"), doesArc);
		yield return new WaitForSeconds(kickDistance * 0.05f);
		this.soccerBall.transform.parent = _player.transform.Find("BallHolder");
		this.soccerBall.transform.localPosition = Vector3.zero;
		this.activePlayer.GetComponent<AllyPlayer>().playerControlled = false;
		this.activePlayer = _player;
		this.activePlayer.GetComponent<AllyPlayer>().playerControlled = true;
		this.activePlayer.GetComponent<AllyPlayer>().hasBall = true;
		this.passingBall = false;
		base.StopCoroutine("PassBallAlly");
		yield break;
	}

	/// <summary>
	/// Enemy counterpart of PassBallAlly, started through EnemyPassBall; it moves the ball and
	/// hasBall between enemies but never touches ally control flags.
	/// </summary>
	private IEnumerator PassBallEnemy(GameObject _player)
	{
		if (this.passingBall)
		{
			yield break;
		}
		this.activeEnemy.GetComponent<EnemyPlayer>().hasBall = false;
		this.passingBall = true;
		this.soccerBall.transform.parent = null;
		float kickDistance = Vector3.Distance(this.activeEnemy.transform.position, _player.transform.position);
		bool doesArc = false;
		if (UnityEngine.Random.value >= 0.5f)
		{
			doesArc = true;
		}
		this.soccerBall.GetComponent<Ball>().KickBall(kickDistance * 0.05f, _player.transform.Find("BallHolder"), doesArc);
		yield return new WaitForSeconds(kickDistance * 0.05f);
		this.activeEnemy = _player;
		this.soccerBall.transform.parent = this.activeEnemy.transform.Find("BallHolder");
		this.soccerBall.transform.localPosition = Vector3.zero;
		this.activeEnemy.GetComponent<EnemyPlayer>().hasBall = true;
		this.passingBall = false;
		base.StopCoroutine("PassBallEnemy");
		yield break;
	}

	/// <summary>
	/// Shoots from the active ally toward a tapped point on the goal. This coroutine changes no
	/// score. After the flight the ball always goes to the enemy goalie, and control returns to the
	/// ally goalie without the ball.
	/// </summary>
	private IEnumerator ShootForGoal(Vector3 _position)
	{
		if (this.passingBall)
		{
			yield break;
		}
		this.passingBall = true;
		this.activePlayer.GetComponent<AllyPlayer>().hasBall = false;
		this.soccerBall.transform.parent = null;
		float kickDistance = Vector3.Distance(this.activePlayer.transform.position, _position);
		bool doesArc = false;
		if (UnityEngine.Random.value >= 0.5f)
		{
			doesArc = true;
		}
		this.soccerBall.GetComponent<Ball>().ShootGoal(kickDistance * 0.05f, _position, doesArc);
		yield return new WaitForSeconds(kickDistance * 0.05f);
		this.soccerBall.transform.parent = this.enemyGoalie.transform.Find("BallHolder");
		this.soccerBall.transform.localPosition = Vector3.zero;
		this.activeEnemy = this.enemyGoalie;
		this.activePlayer.GetComponent<AllyPlayer>().playerControlled = false;
		this.activePlayer = this.allyGoalie;
		this.activePlayer.GetComponent<AllyPlayer>().playerControlled = true;
		this.enemyGoalie.GetComponent<EnemyPlayer>().hasBall = true;
		this.passingBall = false;
		base.StopCoroutine("ShootForGoal");
		yield break;
	}

	public void EnemyShootForGoal(Vector3 _position)
	{
		base.StartCoroutine(this.ShootForGoalEnemy(_position));
	}

	/// <summary>
	/// Mirror of ShootForGoal for the enemy side: after the flight the ball goes to the ally
	/// goalie, who becomes the controlled player and holds it, and activeEnemy resets to the enemy
	/// goalie.
	/// </summary>
	private IEnumerator ShootForGoalEnemy(Vector3 _position)
	{
		if (this.passingBall)
		{
			yield break;
		}
		this.passingBall = true;
		this.activeEnemy.GetComponent<EnemyPlayer>().hasBall = false;
		float kickDistance = Vector3.Distance(this.activeEnemy.transform.position, _position);
		bool doesArc = false;
		if (UnityEngine.Random.value >= 0.5f)
		{
			doesArc = true;
		}
		this.soccerBall.transform.parent = null;
		this.soccerBall.GetComponent<Ball>().ShootGoal(kickDistance * 0.05f, _position, doesArc);
		yield return new WaitForSeconds(kickDistance * 0.05f);
		this.soccerBall.transform.parent = this.allyGoalie.transform.Find("BallHolder");
		this.soccerBall.transform.localPosition = Vector3.zero;
		this.activeEnemy = this.enemyGoalie;
		this.activePlayer.GetComponent<AllyPlayer>().playerControlled = false;
		this.activePlayer = this.allyGoalie;
		this.activePlayer.GetComponent<AllyPlayer>().playerControlled = true;
		this.activePlayer.GetComponent<AllyPlayer>().hasBall = true;
		this.passingBall = false;
		base.StopCoroutine("ShootForGoalEnemy");
		yield break;
	}
}
