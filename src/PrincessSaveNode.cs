/*
 * Shows a princess name on its label; princessNumber is its 1-based list position, or 0 if the
 * name is absent.
 */
using UnityEngine;

public class PrincessSaveNode : MonoBehaviour {
	public string princessName;
	public int princessNumber;

	public void SetPrincess(string name) {
		princessName = name;
		princessNumber = DressupHandler.Instance.PrincessNames.IndexOf(name) + 1;
		GetComponentInChildren<UILabel>().text = name;
	}
}
