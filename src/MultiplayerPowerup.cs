/*
 * A spinning pickup that picks its kind when spawned and removes itself after five seconds. When a
 * live ball touches it, it passes its kind to MultiplayerController.AddPowerup and the HUD notice,
 * then destroys itself.
 */
using UnityEngine;

public class MultiplayerPowerup : MonoBehaviour
{
	public enum PowerupType
	{
		TimeBonus=0,
		MegaKick,
		IceBall
	};
	public PowerupType powerupType;
	public GameObject TimeBonusObject;
	public GameObject megaKickObject;
	public GameObject iceBallObject;
	public GameObject lightingStrikePrefab;
	public float spinSpeed = 5f;
	
	void Start ()
	{
		// Scheduled first, so an uncollected pickup disappears five seconds after spawning.
		Destroy(gameObject, 5f);
		TimeBonusObject.SetActiveRecursively(false);
		megaKickObject.SetActiveRecursively(false);
		iceBallObject.SetActiveRecursively(false);
		
		// Random.Range with int bounds excludes the upper one, so this is 1 or 2, MegaKick or
		// IceBall. It is replaced by 0 when the last pickup was not a time bonus, so time bonuses
		// alternate with the other two kinds.
		int type = Random.Range(1,3);
		if (!MultiplayerController.instance.lastPowerupWasTime)
			type = 0;
		
		if (type == (int)PowerupType.TimeBonus)
		{
			powerupType = PowerupType.TimeBonus;
			MultiplayerController.instance.lastPowerupWasTime = true;
			TimeBonusObject.SetActiveRecursively(true);
		}
		if (type == (int)PowerupType.MegaKick)
		{
			powerupType = PowerupType.MegaKick;
			MultiplayerController.instance.lastPowerupWasTime = false;
			megaKickObject.SetActiveRecursively(true);
		}
		if (type == (int)PowerupType.IceBall)
		{
			powerupType = PowerupType.IceBall;
			MultiplayerController.instance.lastPowerupWasTime = false;
			iceBallObject.SetActiveRecursively(true);
		}
	}
	
	void Update ()
	{
		gameObject.transform.Rotate(new Vector3(0,1,0)*Time.deltaTime*spinSpeed);
	}
	
	void OnTriggerEnter(Collider _col)
	{
		if (_col.tag=="Ball")
		{
			// A ball flagged isDead gets nothing and leaves the pickup in place.
			if(_col.gameObject.GetComponent<MultiplayerBall>().isDead)
				return;
			
			if (powerupType == PowerupType.TimeBonus)
			{
				// These strings must match the ones AddPowerup compares against.
				MultiplayerController.instance.AddPowerup("Time");
				PowerupHUDAnimation.instance.TimePowerup();
			}
			
			if (powerupType == PowerupType.MegaKick)
			{
				MultiplayerController.instance.AddPowerup("Mega");
				PowerupHUDAnimation.instance.FireBallPowerup();
			}
			
			if (powerupType == PowerupType.IceBall)
			{
				MultiplayerController.instance.AddPowerup("Ice");
				PowerupHUDAnimation.instance.IceBallPowerup();
			}
				
			GameObject strike = Instantiate(lightingStrikePrefab, gameObject.transform.position, Quaternion.identity);
			Destroy(strike, 2);
			
			Destroy(gameObject);
		}
	}
}
