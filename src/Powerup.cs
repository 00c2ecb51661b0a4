/*
 * A collectible pickup that, on start, parents itself under the current game level and randomly
 * becomes one of three power-up kinds, showing only that kind's visual. It spins each frame until
 * something tagged PlayerTeam1 enters its trigger. It then passes the effect to every player in
 * InGameState_Script's list, resets the spawn timer, plays a strike effect and removes itself.
 */
using System;
using UnityEngine;

public class Powerup : MonoBehaviour
{
	public enum PowerupType
	{
		LightningSpeed,
		MegaKick,
		MegaBall
	}

	public PowerupType powerupType;

	public GameObject lightningSpeedObject;

	public GameObject megaKickObject;

	public GameObject monsterBallObject;

	public float spinSpeed = 5f;

	public GameObject lightingStrikePrefab;

	public AudioClip lightingStrikeSound;

	private void Start()
	{
		// Reads Soccer_MainController.instance, so that controller must have run its Start and
		// have a current level before this pickup starts.
		base.transform.parent = Soccer_MainController.instance.currentGameLevel.transform;
		// All three visuals are hidden first so that exactly one is shown after the roll below.
		this.lightningSpeedObject.SetActiveRecursively(false);
		this.megaKickObject.SetActiveRecursively(false);
		this.monsterBallObject.SetActiveRecursively(false);
		// The integer overload of Random.Range excludes its upper bound, so roll is 0, 1 or 2, one
		// per enum value, each equally likely.
		int roll = UnityEngine.Random.Range(0, 3);
		if (roll == 0)
		{
			this.powerupType = PowerupType.LightningSpeed;
			this.lightningSpeedObject.SetActiveRecursively(true);
		}
		if (roll == 1)
		{
			this.powerupType = PowerupType.MegaKick;
			this.megaKickObject.SetActiveRecursively(true);
		}
		if (roll == 2)
		{
			this.powerupType = PowerupType.MegaBall;
			this.monsterBallObject.SetActiveRecursively(true);
		}
	}

	private void Update()
	{
		// spinSpeed is degrees per second about the object's own up axis; at 5 a full turn takes
		// 72 seconds.
		base.gameObject.transform.Rotate(Vector3.up * Time.deltaTime * this.spinSpeed);
	}

	private void OnTriggerEnter(Collider _col)
	{
		if (_col.tag == "PlayerTeam1")
		{
			// The HUD call sits inside the loop, so it runs once per entry in players; the
			// MegaBall branch also calls MegaBallMe on the colliding object on each pass.
			foreach (GameObject player in InGameState_Script.instance.players)
			{
				if (this.powerupType == PowerupType.LightningSpeed)
				{
					player.SendMessage("SetSpeedPowerup");
					PowerupHUDAnimation.instance.LightingSpeedPowerup();
				}
				if (this.powerupType == PowerupType.MegaKick)
				{
					player.SendMessage("SetKickPowerup");
					PowerupHUDAnimation.instance.MegaKickPowerup();
				}
				if (this.powerupType == PowerupType.MegaBall)
				{
					player.SendMessage("SetBallPowerup");
					_col.gameObject.GetComponent<Player_Script>().MegaBallMe();
					PowerupHUDAnimation.instance.MegaBallPowerup();
				}
			}
			// Restarts InGameState_Script's 10-second countdown to the next power-up; the strike
			// effect spawned below is destroyed after 2 seconds, separately from this object.
			InGameState_Script.instance.nextPowerupTimer = 10f;
			NGUITools.PlaySound(this.lightingStrikeSound, 0.4f);
			UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(this.lightingStrikePrefab, base.gameObject.transform.position, Quaternion.identity), 2f);
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
