/*
 * Plays a staggered pop-in of every direct child. Awake records each child's local position and
 * scale, enabling the object starts the animation, and disabling it snaps all children back to
 * those recorded values. AnimateObjects is also called from outside, and it runs only when the
 * object is active and the table effects option is on. Children closest to the local origin start
 * first, each rising from 8 units below while growing from zero scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace PeriodicTable
{
	public class ElementIntroduction : MonoBehaviour {

		Dictionary<Transform, Vector3> originalPositions;
		Dictionary<Transform, Vector3> originalScales;
		Transform[] allObjects;

		int childCount;
		void Awake() {

			childCount = this.transform.childCount;
			originalPositions = new Dictionary<Transform, Vector3>();
			originalScales = new Dictionary<Transform, Vector3>();
			allObjects = new Transform[childCount];

			for (int c = 0; c < childCount; c ++) {
				allObjects[c] = transform.GetChild(c);
				originalPositions.Add(allObjects[c], allObjects[c].localPosition);
				originalScales.Add(allObjects[c], allObjects[c].localScale);
			}
		}

		void OnEnable() {
			AnimateObjects();
		}
		void OnDisable() {
			SetAllToDefault();
		}

		void SetAllToDefault() {
			for (int c = 0; c < childCount; c ++) {
				allObjects[c].localPosition = originalPositions[allObjects[c]];
				allObjects[c].localScale = originalScales[allObjects[c]];
			}
		}

		[ContextMenu("AnimateChildren")]
		public void AnimateObjects() {
			
			if (!gameObject.activeSelf) {
				return;
			}

			if (!OptionsMenu.showTableFX) {
				return;
			}

			StartCoroutine(AnimateCo());
		}

		IEnumerator AnimateCo() {
			
			List<Transform> transforms = new List<Transform>();
			transforms.AddRange(allObjects);

			Vector3 startPoint =Vector3.zero;
			
			// Sorts nearest-first by squared distance from the local origin, so the wave spreads
			// outward.
			transforms.Sort (delegate(Transform a, Transform b) {
				Vector3 dist1 = startPoint - a.localPosition;
				float d1 = dist1.sqrMagnitude;
				return d1.CompareTo((startPoint - b.localPosition).sqrMagnitude);
			});

			float animTime = 1f;
			float gapTime = 0.0125f;
			float time = 0f;

			foreach (Transform t in transforms) {
				t.localPosition = originalPositions[t] + Vector3.up * -8;
				t.localScale = Vector3.zero;
			}

			// Runs until the last child's window ends; with 118 children that is 118 × 0.0125 + 1
			// = 2.475 seconds.
			while (time < (transforms.Count * gapTime + animTime)) {
				time += Time.deltaTime;
				for (int c = 0; c < transforms.Count; c ++) {
					float windowStart = gapTime * c;
					float windowEnd = windowStart + animTime;
					
					if (time < windowStart) {
						continue;
					}
					if (time >= windowEnd) {
						transforms[c].localPosition = originalPositions[transforms[c]];
						transforms[c].localScale = originalScales[transforms[c]];
						continue;
					}
					float t = (time - windowStart) / animTime;
					// Overshoot curve: x is 0 at t = 0, 1.5 at t = 0.5 (past the target) and 1 at
					// t = 1, so each child bounces beyond its spot and settles back.
					float x = 1.25f * Mathf.Sin(t * Mathf.PI) + (t*t);
					float s = Mathf.Sin(t / 2 * Mathf.PI);

					Vector3 pos = originalPositions[transforms[c]];
					Vector3 from = pos + Vector3.up * -8;

					transforms[c].localPosition = from + (pos - from) * x;
					transforms[c].localScale = Vector3.LerpUnclamped(Vector3.zero, originalScales[transforms[c]], s);
				}

				yield return null;
			}
            SetAllToDefault();
		}
	}
}
