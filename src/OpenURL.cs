/*
 * Opens the url field through Application.OpenURL when an OnClick message arrives.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour {
	public string url;
	
	private void OnClick()
	{
		Application.OpenURL(url);
	}
}
