/*
 * Holds three player settings that are set by checkbox handlers and read through instance, which
 * is assigned only in Start. Turning music off or on stops or plays this object's AudioSource.
 */
using UnityEngine;

public class Options : MonoBehaviour
{
	public static Options instance;
	
	public bool disableMusic = false;
	public bool flipControls = false;
	public bool powerupNotifications = false;
	
	void Start()
	{
		instance = this;
	}

	void DisableMusicCheckbox(bool _disableMusic)
	{
		disableMusic = _disableMusic;
		
		if (_disableMusic)
			GetComponent<AudioSource>().Stop();
		else
			GetComponent<AudioSource>().Play();
	}
	
	void FlipControlsCheckbox(bool _flipControls)
	{
		flipControls = _flipControls;
	}
	
	void PowerupNotificationsCheckbox(bool _powerupNotifications)
	{
		powerupNotifications = _powerupNotifications;
	}
}
