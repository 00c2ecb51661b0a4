/*
 * Shows a short animated notice with one sprite when a powerup is collected, but only while
 * Options.instance.powerupNotifications is on. Each call shows its own sprite, hides the others in
 * its group and plays this object's animation.
 */
using UnityEngine;

public class PowerupHUDAnimation : MonoBehaviour
{
	public static PowerupHUDAnimation instance;
	public GameObject bonusTimeSprite;
	public GameObject fireBallSprite;
	public GameObject iceBallSprite;
	public GameObject megaKickSprite;
	public GameObject megaBallSprite;
	public GameObject lightingSpeedSprite;
	public AudioClip bonusTimeSound;
	public AudioClip fireBallSound;
	public AudioClip iceBallSound;
	
	void OnEnable()
	{
		instance = this;
		// On each enable the scale starts near zero and every sprite is hidden, so nothing is
		// visible until a notice plays.
		transform.localScale = new Vector3(.001f,.001f, 1);
		
		// The null checks allow only some sprites to be assigned. The show methods below have no
		// such checks.
		if (bonusTimeSprite!=null)
			bonusTimeSprite.SetActive(false);
		if (fireBallSprite!=null)
			fireBallSprite.SetActive(false);
		if (iceBallSprite!=null)
			iceBallSprite.SetActive(false);
		if (megaKickSprite!=null)
			megaKickSprite.SetActive(false);
		if (megaBallSprite!=null)
			megaBallSprite.SetActive(false);
		if (lightingSpeedSprite!=null)
			lightingSpeedSprite.SetActive(false);
	}
	
	public void TimePowerup()
	{
		// The option defaults to false in Options, so notices stay off until it is turned on.
		if (!Options.instance.powerupNotifications)
			return;
		
		bonusTimeSprite.SetActive(true);
		fireBallSprite.SetActive(false);
		iceBallSprite.SetActive(false);
		
		GetComponent<Animation>().Play();
		NGUITools.PlaySound(bonusTimeSound);
	}
	
	public void FireBallPowerup()
	{
		if (!Options.instance.powerupNotifications)
			return;
		
		bonusTimeSprite.SetActive(false);
		fireBallSprite.SetActive(true);
		iceBallSprite.SetActive(false);
		
		GetComponent<Animation>().Play();
		NGUITools.PlaySound(fireBallSound);
	}
	
	public void IceBallPowerup()
	{
		if (!Options.instance.powerupNotifications)
			return;
		
		bonusTimeSprite.SetActive(false);
		fireBallSprite.SetActive(false);
		iceBallSprite.SetActive(true);

		GetComponent<Animation>().Play();
		NGUITools.PlaySound(iceBallSound);
	}

	/// <summary>
	/// This group covers megaKickSprite, megaBallSprite and lightingSpeedSprite. It hides only its
	/// own three sprites and plays no sound.
	/// </summary>
	public void MegaKickPowerup()
	{
		if (!Options.instance.powerupNotifications)
			return;

		megaKickSprite.SetActive(true);
		megaBallSprite.SetActive(false);
		lightingSpeedSprite.SetActive(false);
		
		GetComponent<Animation>().Play();
	}
	
	public void MegaBallPowerup()
	{
		if (!Options.instance.powerupNotifications)
			return;

		megaKickSprite.SetActive(false);
		megaBallSprite.SetActive(true);
		lightingSpeedSprite.SetActive(false);
		
		GetComponent<Animation>().Play();
	}
	
	public void LightingSpeedPowerup()
	{
		if (!Options.instance.powerupNotifications)
			return;

		megaKickSprite.SetActive(false);
		megaBallSprite.SetActive(false);
		lightingSpeedSprite.SetActive(true);
		
		GetComponent<Animation>().Play();
	}
}
