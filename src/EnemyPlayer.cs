/*
 * While defending, an enemy holding the ball waits holdTime seconds. Then a goalie passes to a
 * random enemy, and any other enemy shoots at allyGoal.
 */
using UnityEngine;

public class EnemyPlayer : MonoBehaviour
{
	public bool hasBall;

	public Transform allyGoal;

	public float holdTime = 1f;

	private float heldTime;

	private void Update()
	{
		// Losing the ball or leaving the Defending state restarts the wait.
		if (!this.hasBall || SinglePlayer.instance.cState != SinglePlayer.PlayState.Defending)
		{
			this.heldTime = 0f;
			return;
		}
		this.heldTime += Time.deltaTime;
		if (this.heldTime < this.holdTime)
		{
			return;
		}
		this.heldTime = 0f;
		if (base.CompareTag("EnemyGoalie"))
		{
			GameObject[] enemyPlayers = SinglePlayer.instance.enemyPlayers;
			SinglePlayer.instance.EnemyPassBall(enemyPlayers[UnityEngine.Random.Range(0, enemyPlayers.Length)]);
		}
		else
		{
			SinglePlayer.instance.EnemyShootForGoal(this.allyGoal.position);
		}
	}
}
