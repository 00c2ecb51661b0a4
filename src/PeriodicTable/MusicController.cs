/*
 * Plays looping background music. Awake creates a separate GameObject with a looping AudioSource,
 * Start plays the clip for the saved music type, and Update copies the options volume whenever it
 * differs. SetAudio needs the instance to have run Awake; an unmatched type keeps the current clip
 * and restarts it.
 */
using UnityEngine;

namespace PeriodicTable
{
	public class MusicController : MonoBehaviour {

		public AudioClip Synth;
		public AudioClip Upbeat;
		public AudioClip Smooth;
		public AudioClip Energetic;

		public static MusicController i;
		public static AudioSource mMusic;

		void Awake() {
			i = this;
            mMusic = new GameObject().AddComponent<AudioSource>();
            mMusic.loop = true;
		}

		// Use this for initialization
		void Start () {
			SetAudio(OptionsMenu.MusicType);
		}
		
		// Update is called once per frame
		void Update () {
			if (mMusic.volume != OptionsMenu.MusicVolume) {
				mMusic.volume = OptionsMenu.MusicVolume;
			}
		}

		public static void SetAudio(MainMusicType mmt) {
			mMusic.Stop();
			switch (mmt) {
			case MainMusicType.Synth:
				mMusic.clip = i.Synth;
				break;
			case MainMusicType.Upbeat:
				mMusic.clip = i.Upbeat;
				break;
			case MainMusicType.Smooth:
				mMusic.clip = i.Smooth;
				break;
			case MainMusicType.Energetic:
				mMusic.clip = i.Energetic;
				break;
			}
			mMusic.volume = OptionsMenu.MusicVolume;
			mMusic.Play();
		}
	}
}
