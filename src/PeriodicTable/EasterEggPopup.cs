/*
 * Shows an "Easter Egg" banner. ShowPopup, or ticking tw in the inspector, starts Tween. Tween
 * plays a jingle and a particle burst, slides the object to a fixed local spot, holds it there for
 * three seconds, then slides it 500 units higher.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PeriodicTable
{
	public class EasterEggPopup : MonoBehaviour {

		static EasterEggPopup i;

		UILabel mLabel;
        public bool tw;

		public AudioClip jingle;
		public ParticleSystem effect;

        /// <summary>
        /// The local target is (0, 384, -1500), where 384 is half of 768.
        /// </summary>
        Vector3 position = (Vector3.up * 768 / 2) + (Vector3.forward * -1500);

		void Awake() {
			i = this;
            mLabel = GetComponentInChildren<UILabel>();
		}

		public static void ShowPopup(string message) {
			i.mLabel.text = "Easter Egg:\n" + message;
			i.StartCoroutine(i.Tween());
		}

		void Update() {
			if (tw) {
				tw = false;
                StartCoroutine(Tween());
			}
		}

		IEnumerator Tween() {
			NGUITools.PlaySound(jingle);
			effect.Stop();
			effect.Play();

			iTween.Stop(gameObject);
			iTween.MoveTo(gameObject, iTween.Hash("position", position, "time", 2f, "islocal", true));
			yield return new WaitForSeconds(3);

			iTween.Stop(gameObject);
            iTween.MoveTo(gameObject, iTween.Hash("position", position + Vector3.up * 500, "time", 2f, "islocal", true));
		}
	}
}
