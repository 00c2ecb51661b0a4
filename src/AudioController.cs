/*
 * Holds the sound and music volume levels set by the slider and toggle handlers. Each frame it
 * applies the sound level to every AudioSource whose name lacks "MUSIC".
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
	public static AudioController instance;
	
	public float MusicVolume = 1f;
	public float SoundVolume = 1f;

	public float tempMusicVolume = 1f;

	// Use this for initialization
	void Start ()
	{
		instance = this;
		tempMusicVolume = MusicVolume;
	}
	
	public void PlaySound (AudioClip ac)
	{
		NGUITools.PlaySound(ac, SoundVolume);
	}
	
	void Update ()
	{
		
		foreach (AudioSource source in FindObjectsOfType(typeof(AudioSource)) as AudioSource[])
		{
			// The name check ignores case, so a source named "BgMusic" is skipped as well.
			if (source.name.ToUpper().Contains("MUSIC"))
				continue;
			source.volume = SoundVolume;
		}
	}

	public void ChangeMusicSlider (float vol)
	{
		MusicVolume = vol;
	}
	public void ChangeSoundSlider (float vol)
	{
		SoundVolume = vol;
	}
	public void ToggleBGMusic (bool mode)
	{
		Debug.Log ("Toggle: "+mode);
		// Turning music off saves the level first; for example, 0.6 is stored in tempMusicVolume
		// and turning music back on restores 0.6.
		if (mode)
			MusicVolume = tempMusicVolume;
		if (!mode)
		{
			tempMusicVolume = MusicVolume;
			MusicVolume = 0;
		}
	}
}
