/*
 * Extends a localized label by appending the text of each extra key, joined by delimiter.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PeriodicTable {
	[RequireComponent(typeof(UILabel))]
	public class LanguageLabelMulti : LanguageLabel {

		public static List<LanguageLabel> activeLabels;
		public string[] keys;
		public string delimiter;

		public override void UpdateLabel()
		{

			base.UpdateLabel();

			if (keys.Length == 0) { return; }
			// If the main key has no text, the label is cleared, so the result starts with the
			// delimiter: with keys {A, B} and "/", it reads "/a/b" instead of "main/a/b".
			if (LanguageAssets.GetText(key.Trim()) == string.Empty) { mLabel.text = string.Empty; }

			mLabel.text += delimiter;

			for (int i = 0; i < keys.Length; i++)
			{
				string text = LanguageAssets.GetText(keys[i]);
				if (text != string.Empty)
				{
					mLabel.text += text;
					// No delimiter follows the last key; a missing key is skipped with a warning.
					if (i < keys.Length-1) {
						mLabel.text += delimiter;
					}
				} else {
					Debug.LogWarning("No text found for Key '" + keys[i] + "': " + ParentPath(transform));
				}
			}
		}
	}
}
