/*
 * Runs the doll's play mode. Taps and drags in the middle band of the screen are raycast through
 * the AR camera, and the doll's NavMeshAgent walks to the hit point, with the animation switching
 * between walk and idle. The controller also plays looping actions from a named list, swaps
 * confetti effects together with matching dance music, and hands screenshots to
 * SocialPictureSharing. OnEnable subscribes to FingerGestures, applies the current effect and
 * resets the doll. OnDisable removes the subscriptions, destroys the effect, plays idle and
 * disables the agent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.AI;
using Vuforia;

public class PlayController : MonoBehaviour {
	public Transform doll;
	public Animation dollAnim;
	public NavMeshAgent dollAgent;
	
	public Camera arCam;
	public GameObject[] confettiEffects;
	public AudioClip[] danceMusics;
	
	[HideInInspector]
	public GameObject activeConfetti;
	public int confettiIndex=1;
	
	public List<string> actions;
	public int actionIndex=0;

	public int ssIndex=0;

	public Transform princessPos;
	public UIWidget effectsHighlight, actionsHighlight;
	public GameObject walkHighlight, cullField, whiteFlash;

	// Use this for initialization
	void Start () {
		// The screenshot counter is restored from the PlayerPrefs key "sIndex", defaulting to 0.
		ssIndex = PlayerPrefs.GetInt ("sIndex", 0);

		ResetDoll ();

       if (CameraDevice.Instance != null) {
               if (!CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO)) {
                   // If the device refuses continuous autofocus, AutoFocus triggers a focus pass
                   // every second, starting after one second.
                   InvokeRepeating("AutoFocus", 1f, 1f);
               }
           }
	}

       void AutoFocus() {
           CameraDevice.Instance.SetFocusMode( CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
       }

	void CheckTap(Vector2 pos){
		// Only input between 20% and 80% of the screen height is used. On a screen 1000 px high, y
		// must lie within 200 to 800.
		if(pos.y>Screen.height*0.8f){return;}
		if(pos.y<Screen.height*0.2f){return;}
		RaycastHit hit;
	
		if (Physics.Raycast(arCam.ScreenPointToRay(new Vector3(pos.x,pos.y,0)),out hit)){
			Debug.DrawLine(arCam.transform.position,hit.point,Color.red,5f);
			
			// The destination is flattened to y = 0. The doll moves only when the destination is
			// more than 2 units from this component's own transform.
			Vector3 destination=new Vector3(hit.point.x,0,hit.point.z);
			if(Vector3.Distance(destination,transform.position)>2){
				MoveCharacter(destination);
			}
		}
	}
	
	void OnDragMove(Vector2 pos, Vector2 _delta){
		if(pos.y>Screen.height*0.8f){return;}
		if(pos.y<Screen.height*0.2f){return;}
		RaycastHit hit;
	
		if (Physics.Raycast(arCam.ScreenPointToRay(new Vector3(pos.x,pos.y,0)),out hit)){
			Debug.DrawLine(arCam.transform.position,hit.point,Color.red,5f);
			
			Vector3 destination=new Vector3(hit.point.x,0,hit.point.z);
			if(Vector3.Distance(destination,transform.position)>2){
				MoveCharacter(destination);
			}
		}else{
			return;	
		}
		
	}

	bool isWalking=false;

	void MoveCharacter(Vector3 destination){
		// The walk hint is hidden on the first move. When the hint is not named "TouchHere", its
		// parent is hidden as well.
		walkHighlight.SetActive(false);
		if(walkHighlight.name!="TouchHere"){
			walkHighlight.transform.parent.gameObject.SetActive(false);
		}
		isWalking=true;
		dollAnim.CrossFade("walk");	
		dollAgent.destination=destination;
	}

	void Update(){
		// Walking ends once the agent's destination is within 0.5 of this component's transform
		// position, and the doll then cross-fades to idle_02.
		if (isWalking&&Vector3.Distance(dollAgent.destination,transform.position)<0.5f){
			isWalking=false;
			dollAnim.CrossFade("idle_02");
		}
	}

	void OnEnable () {
		cullField.SetActive(false);
		FingerGestures.OnTap+=CheckTap;
		FingerGestures.OnDragMove+=OnDragMove;
		
		SetEffect(confettiIndex);
		
		ResetDoll();
		dollAgent.enabled=true;

		effectsHighlight.color = Color.white;
		// The initial tab tint matches SelectAction: effects are white and actions are pink.
		actionsHighlight.color = new Color32 (0xFF, 0xA5, 0xA5, 0xFF);
	}

	public void ResetDoll(){
		// The reset removes any Rigidbody, unparents the doll, places it at the origin facing 180°
		// about Y at scale 3, and sends the agent to the origin. Any exception is swallowed, so
		// the steps after a failing one are skipped.
		try{
		if(doll.GetComponent<Rigidbody>()!=null){
			Destroy(doll.GetComponent<Rigidbody>());
		}
		doll.transform.parent=null;
		doll.transform.position=Vector3.zero;
		doll.transform.rotation=Quaternion.Euler(0,180,0);
		doll.transform.localScale=Vector3.one*3;

		dollAgent.enabled=true;
		if(dollAgent.enabled){
			dollAgent.destination=Vector3.zero;
		}
		}catch(System.Exception){
		}
	}

	void OnDisable () {
		cullField.SetActive(true);
		FingerGestures.OnTap-=CheckTap;
		FingerGestures.OnDragMove-=OnDragMove;
		
		if(activeConfetti){
			Destroy(activeConfetti);
		}

		dollAnim.Play("idle_01");
		// With the agent disabled, the navmesh no longer drives the doll outside play mode.
		dollAgent.enabled=false;
	}

	public void TakeScreenShot(){
		Debug.Log ("AttemptingScreenshot=====================");
		// Capture and preview run in the SocialPictureSharing singleton, which is set in that
		// component's Awake.
		SocialPictureSharing.instance.CaptureScreenshotShowPrompt ();
	}

	/// <summary>
	/// This coroutine bumps and stores the counter, then deletes any old Princess.png and waits
	/// until it is gone. It then captures the screen, waits each frame until the file appears,
	/// saves it to the device and shows the white flash.
	/// </summary>
	IEnumerator ProcessScreenshot(){

		ssIndex ++;
		PlayerPrefs.SetInt ("sIndex", ssIndex);
		PlayerPrefs.Save ();

		string fileName = "Princess.png";
		string filePath = Application.persistentDataPath+"/"+fileName;

		Debug.Log ("Waiting for save...");

					if (File.Exists (filePath)) {
						File.Delete (filePath);
					}

					while (File.Exists (filePath)) {
						yield return null;
					}
		
		yield return new WaitForFixedUpdate();

		ScreenCapture.CaptureScreenshot (fileName);

		Debug.Log ("fileTaken");

		while (!File.Exists (filePath)) {
			yield return null;
		}

		EtceteraBridge.saveImageToDevice (filePath);

		whiteFlash.active = true;	
	}
		
	public void SetEffect(int index){
		if(activeConfetti){
			Destroy(activeConfetti);
		}
		
		confettiIndex=	index;

		GetComponent<AudioSource>().Stop();
		// danceMusics is indexed by the same value as confettiEffects, so it needs at least as
		// many entries. Index 0 means no effect: the music is stopped and no confetti is spawned.
		GetComponent<AudioSource>().clip = danceMusics[confettiIndex];

		if(confettiIndex!=0){
		GetComponent<AudioSource>().Play();
		}
		if(confettiIndex==0){
			return;
		}
		activeConfetti=Instantiate(confettiEffects[confettiIndex]);

	}
	
	public void NextConfetti(){
		confettiIndex++;
		// The index wraps around: with 4 effects, index 3 goes to 0, which turns the effect off.
		confettiIndex%=confettiEffects.Length;
		SetEffect(confettiIndex);
	}
	
	public void NextAction(){
		actionIndex++;
		actionIndex%=actions.Count;
		ChangeAction(actionIndex);
	}
	
	public void ChangeAction(string actionName){
		// IndexOf returns -1 for an unknown name, and the int overload returns early on -1.
		ChangeAction(actions.IndexOf(actionName));
	}
	
	public void ChangeAction(int ai=0){
		if(ai==-1){return;}
		actionIndex=ai;
		isWalking=false;

		// Only in the Play state does the doll stop in place and turn toward the AR camera. Only
		// the yaw of the LookAt is kept, so the doll stays upright.
		if(UIController.instance.cState==UIController.GameState.Play){
		dollAgent.destination=dollAgent.transform.position;
		doll.transform.LookAt(arCam.transform);
		Vector3 euler=doll.transform.rotation.eulerAngles;
		doll.transform.rotation=Quaternion.Euler(0,euler.y,0);
		}

		dollAnim.Play(actions[ai]);
		// The chosen action clip loops until another action or walk replaces it.
		dollAnim.wrapMode=WrapMode.Loop;
	}

	void SelectAction(){
		// SelectAction tints the actions tab pink, and SelectEffect tints the effects tab pink,
		// setting the other tab back to white.
		effectsHighlight.color = Color.white;
		actionsHighlight.color = new Color32 (0xFF, 0xA5, 0xA5, 0xFF);
	}

	void SelectEffect(){
		actionsHighlight.color = Color.white;
		effectsHighlight.color = new Color32 (0xFF, 0xA5, 0xA5, 0xFF);
	}
}
