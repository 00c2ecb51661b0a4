/*
 * Options panel that reloads saved settings from PlayerPrefs into its sliders, popup and
 * checkboxes each time it is enabled, and stores changes back. Music type, volumes, laser dwell
 * time and the table-effects switch live in static fields that other code reads. Update copies
 * slider movements into those statics, and the remaining setters each apply and store one value.
 * OnDisable calls PlayerPrefs.Save, so pending edits reach disk when the panel closes.
 */
using UnityEngine;




namespace PeriodicTable
{
public class OptionsMenu : MonoBehaviour

{

	public UISlider MusicVolumeSlider, SFXVolumeSlider, VRLaserSensititySlider;

	public UIPopupList MusicSelectionPopup;

	public UIToggle SetTableFXCheckbox, ShowTapTutorialsOnStart, VRLaserCheckbox;

	public GameObject LaserPointerTutorial;



	public static MainMusicType MusicType = MainMusicType.Upbeat;

	public static float MasterVolume = 0.75f;

	private static float musicVolume = 0.75f;

	

	public GameObject[] TableFX;

	public static bool showTableFX = true;



	

	private static bool isMuted = false;
	public UITexture muteTexture;
	public Texture muteOn, muteOff;

	

	public static float MusicVolume

	{

		get

		{

            // Muting reports 0 without losing the stored volume.
            return isMuted ? 0 : musicVolume;

		}

		set { musicVolume = value; }

	}



	public static float SFXVolume

	{

		// SFX volume has no field of its own and lives in NGUITools.soundVolume.
		get { return NGUITools.soundVolume; }

		set { NGUITools.soundVolume = value; }

	}



	void OnEnable()

	{

        // The default "RANDOM" rolls one of four types on every enable; the popup keeps showing
        // "RANDOM" and the rolled type is not saved. An unrecognised string leaves MusicType
        // unchanged.
        string muscTypeString = PlayerPrefs.GetString("MainMusicType", "RANDOM");

        switch (muscTypeString)

		{

            case "Energetic":

                MusicType = MainMusicType.Energetic;

                break;
			case "Smooth":

				MusicType = MainMusicType.Smooth;

                break;
			case "Synth":

				MusicType = MainMusicType.Synth;

                break;
			case "Upbeat":

				MusicType = MainMusicType.Upbeat;

                break;
            case "RANDOM":
                int roll = Random.Range(0, 4);
                MusicType = roll == 0 ? MainMusicType.Upbeat : (roll == 1 ? MainMusicType.Synth : (roll == 2 ? MainMusicType.Energetic : MainMusicType.Smooth));
                break;
		}

        MusicSelectionPopup.selection = muscTypeString;



        MasterVolume = PlayerPrefs.GetFloat("MasterVolume", 0.75f);

		MusicVolume = PlayerPrefs.GetFloat("MusicVolume", 0.75f);

        MusicVolumeSlider.sliderValue = OptionsMenu.MusicVolume;



        SFXVolume = PlayerPrefs.GetFloat("SFXVolume", 0.75f);

		SFXVolumeSlider.sliderValue = OptionsMenu.SFXVolume;



		LaserPointer.timeToFocus = PlayerPrefs.GetFloat("timeToFocus", 1.5f);

        // Inverse of SetLaserSensitivity: a dwell time of 1.5 s puts the slider at (2 - 1.5) / 1.5
        // = 0.33.
        VRLaserSensititySlider.sliderValue = (2.0f - LaserPointer.timeToFocus) / 1.5f;



		OptionsMenu.showTableFX = PlayerPrefs.GetInt("showTableFX", 1) == 1;

		SetTableFXCheckbox.isChecked = OptionsMenu.showTableFX;

		foreach (GameObject go in TableFX)

		{

			if (go != null)

				go.SetActive(OptionsMenu.showTableFX);

		}

		ShowTapTutorialsOnStart.isChecked = PlayerPrefs.GetInt("ShowTapTutorials", 1) == 1;

    }

	
	bool lastState;
	public GameObject mGuts;


	void Update()
	{
        // The checkbox is refreshed only when mGuts changes between active and inactive, so it
        // does not fight the user while the panel stays open.
        if(mGuts.activeSelf != lastState)
        {
            lastState = mGuts.activeSelf;
			VRLaserCheckbox.isChecked = LaserPointer.isLaser || LaserPointer.wasLaserPointerUsed;
        }

		// Compares with the backing field rather than the muted getter, so muting does not write a
		// volume.
		if (MusicVolumeSlider.value != OptionsMenu.musicVolume)
		{
           SetMusicVolume(MusicVolumeSlider.value);
		}

		if (SFXVolumeSlider.value != OptionsMenu.SFXVolume)
		{
            SetSFXVolume(SFXVolumeSlider.value);
		}
	}

	void OnDisable()

	{

        PlayerPrefs.Save();

	}



	void SetMusicVolume(float vol)
	{
		if (OptionsMenu.musicVolume == vol) return;
		OptionsMenu.musicVolume = vol;
		PlayerPrefs.SetFloat("MusicVolume", vol);
	}



	void SetSFXVolume(float vol)
	{
		if (OptionsMenu.SFXVolume == vol) return;

		OptionsMenu.SFXVolume = vol;
		PlayerPrefs.SetFloat("SFXVolume", vol);
	}



	void SetTableFX(bool setFx)
	{
		// Skips the work and the PlayerPrefs write when the value is unchanged.
		if (setFx == showTableFX) return;

		foreach (GameObject go in TableFX)
		{
			if (go != null)
				go.SetActive(setFx);
		}

        OptionsMenu.showTableFX = setFx;
        PlayerPrefs.SetInt("showTableFX", OptionsMenu.showTableFX ? 1 : 0);
	}



	public void SetLaserSensitivity(float val)
	{
        // Maps slider 0 to 2.0 s and slider 1 to 0.5 s, with 0.5 giving 1.25 s, so higher
        // sensitivity means a shorter dwell.
        val = 1.5f * (1 - val) + 0.5f;
		LaserPointer.timeToFocus = val;
		PlayerPrefs.SetFloat("timeToFocus", val);
		Debug.Log(val +" setlaser");
	}



	public void SetMainMusicType(string str)

	{

		// Any other string, including "RANDOM", selects Energetic here while the raw string is
		// saved, so the next OnEnable rolls again.
		MainMusicType mType = MainMusicType.Energetic;

		switch (str)

		{

			case "Energetic":

				mType = MainMusicType.Energetic;

				break;
			case "Smooth":

				mType = MainMusicType.Smooth;

				break;
			case "Synth":

				mType = MainMusicType.Synth;

				break;

			case "Upbeat":

				mType = MainMusicType.Upbeat;

				break;

		}



        if (mType == OptionsMenu.MusicType)

        { return; }



		OptionsMenu.MusicType = mType;

		MusicController.SetAudio(mType);



		PlayerPrefs.SetString("MainMusicType", str);

	}



	private void SetVRPointer(bool setP)

	{

        // The chained assignment stores the same flag in wasLaserPointerUsed and the component's
        // enabled state.
        LaserPointer.i.enabled = LaserPointer.wasLaserPointerUsed = setP;

		if (setP)

		{

			LaserPointerTutorial.SetActive(true);

		}

	}

    

	void SetShowTapTutorials (bool setP)

	{

        PlayerPrefs.SetInt("ShowTapTutorials", setP? 1 : 0);



		// Updates the static flag and shows or hides the LookhereTutorials object right away.
		LookhereTutorials.ShowTapTutorials = setP;

        LookhereTutorials.i.gameObject.SetActive(setP);

	}



	void ClosePointerTutorial()

	{

		LaserPointerTutorial.SetActive(false);

	}

}

}
