using UnityEngine;

public class SendMessageOnTap : MonoBehaviour {
	public GameObject messageReceiver;
	public string message;

	public int option=0;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick(){
		// Passes option as the argument; a receiver without the method raises no error.
		messageReceiver.SendMessage(message,option,SendMessageOptions.DontRequireReceiver);
	}
}
