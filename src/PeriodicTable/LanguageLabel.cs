/*
 * Fills an NGUI label with LanguageAssets text for key. The text is refreshed on Start, on enable
 * and whenever key changes. Enabled labels register in the static activeLabels list, which
 * SetLanguage walks to refresh them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PeriodicTable {
	[RequireComponent(typeof(UILabel))]
	public class LanguageLabel : MonoBehaviour {

		public static List<LanguageLabel> activeLabels;

		protected UILabel mLabel;
		string mKey;
		public string key;
		
		void Awake () {
			mLabel = GetComponent<UILabel>();
		}

		void Start () {
			UpdateLabel();
		}
		
		void OnEnable()
		{
			if (activeLabels == null)
				activeLabels = new List<LanguageLabel>();
			activeLabels.Add(this);

			UpdateLabel();
		}
		void OnDisable()
		{
			activeLabels.Remove(this);
		}
		
		/// <summary>
		/// Builds the hierarchy path, for example "UI/Panel/Title", for warnings.
		/// </summary>
		protected string ParentPath(Transform t)
		{
			if (t.parent == null)
			{
				return t.name;
			}
			else
			{
				return ParentPath(t.parent) + "/" + t.name;
			}
		}
		public virtual void UpdateLabel()
		{
			string text = LanguageAssets.GetText(key.Trim());
			// For a missing key the label keeps its current text, and a warning logs where the
			// label sits.
			if (text == string.Empty) {
				Debug.LogWarning("No text found for Key '" + key + "': " + ParentPath(transform));
			}
			else
			{
				mLabel.text = text;
			}
		}
		void LateUpdate () {
			if (mKey != key)
			{
				mKey = key;
				UpdateLabel();
			}
		}
	}
}
