/*
 * Fades the attached AudioSource toward a target volume times a shared static master volume,
 * starting from silence. Other code reaches the instance through the static field to dim, restore
 * or override the target, or to start and stop playback.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AppMusic : MonoBehaviour
{
    public static float masterMusicVolume = 1;
    public static AppMusic i;
    private float startVolume;
    private float targetVolume;

    private void Awake()
    {
        i = this;
        // The inspector volume becomes the baseline for restore and dim, and the source is
        // silenced so Update fades it in.
        startVolume = targetVolume = GetComponent<AudioSource>().volume;
        GetComponent<AudioSource>().volume = 0;
    }

    private void Update()
    {
        FadeVolume();
    }

    private void FadeVolume()
    {
        if (GetComponent<AudioSource>().volume == targetVolume * masterMusicVolume)
        {
            return;
        }

        // Time.deltaTime as the max step limits the change to one volume unit per second, so going
        // from 0 to 0.5 takes half a second.
        GetComponent<AudioSource>().volume = Mathf.MoveTowards(
            GetComponent<AudioSource>().volume,
            targetVolume * masterMusicVolume,
            Time.deltaTime
        );
    }

    public void OverrideVolume(float _volume)
    {
        targetVolume = _volume;
    }

    public void DimVolume()
    {
        // Dims to a tenth of the baseline, e.g. 0.8 becomes 0.08.
        targetVolume = startVolume * 0.1f;
    }

    public void RestoreVolume()
    {
        targetVolume = startVolume;
    }

    public void ToggleMusic(bool _toggle)
    {
        if (_toggle)
        {
            GetComponent<AudioSource>().Play();
        }
        else
        {
            GetComponent<AudioSource>().Stop();
        }
    }
}
