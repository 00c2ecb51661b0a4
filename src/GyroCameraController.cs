/*
 * Lets the player look around by turning cInner with an on-screen d-pad, or by enabling
 * GyroController where a gyroscope exists. A finger down on the d-pad's collider switches the gyro
 * off and swaps the listener for move and up handlers. Moves clamp the dongle inside a circle of
 * radius dPadRange and store normalised x and y values, which Update turns into yaw, pitch and
 * audio volume. Releasing the finger recentres the dongle and restores the finger-down listener. A
 * pinch nudges the zoom slider, whose callback sets the field of view. An idle timer shows a
 * look-around prompt when the camera has not turned by more than 5° for 15 seconds.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class GyroCameraController : MonoBehaviour
{
	private int activeFingerIndex = -1;

	public float dPadRange = 90.0f;

	public GameObject cInner;
	public GyroController controller;

	public UISprite dPadDongle;

	private const float UIRootHeight = 100.0f;

	public GameObject GyroButton;
	public UIWidget dPadBackground;

	public GameObject lookAroundPrompt;

	public GameObject viewerObject;

	public float minCameraFOV = 25.0f;
	public float maxCameraFOV = 60.0f;

	public Camera zoomCamera;

	Camera mCam;

	public bool reverseYTilt;
	public bool reverseXTilt;

	float xVal;
	float yVal;

	void Awake ()
	{
		mCam = GetComponentInChildren<Camera>();
	}

	void OnEnable()
	{
		FingerGestures.OnFingerDown += CheckFingerDown;
		FingerGestures.OnPinchMove += OnPinch;

		GyroButton.SetActive(false);
		// The gyro drives the view only on devices that support one. The d-pad is tinted red while
		// the gyro is active and green otherwise.
		controller.enabled = SystemInfo.supportsGyroscope;

		ColorDpad();
	}
	
	void ColorDpad ()
	{
		dPadBackground.color = controller.enabled ? Color.red : Color.green;
	}

	void OnDisable()
	{
		// Removes all four handlers, covering whichever set is currently attached.
		FingerGestures.OnFingerDown -= CheckFingerDown;
		FingerGestures.OnFingerMove -= CheckFingerMove;
		FingerGestures.OnFingerUp -= CheckFingerUp;
		FingerGestures.OnPinchMove -= OnPinch;
	}
	
	void OnPinch (Vector2 fingerPos1, Vector2 fingerPos2, float delta)
	{
		// Adds the pinch delta, scaled by frame time and 0.05, to the slider, which in turn fires
		// ZoomCamera.
		zoomSlider.value += delta * Time.deltaTime * 0.05f;
	}

	void CheckFingerDown(int fingerIndex, Vector2 fingerPos)
	{
		// The FingerGestures events are static, so a destroyed or disabled instance unhooks itself
		// here instead of responding.
		if (this == null || !enabled)
		{
			OnDisable();
			return;
		}

		// Casts through the NGUI camera at the pointer and reacts only when the d-pad's parent
		// collider is among the hits.
		foreach (RaycastHit hit in Physics.RaycastAll(UICamera.mainCamera.ScreenPointToRay(Input.mousePosition)))
		{	
			if (hit.collider == dPadDongle.transform.parent.GetComponent<Collider>()) {
				// Swaps the down listener for move and up listeners, so further touches are
				// ignored until release.
				FingerGestures.OnFingerDown -= CheckFingerDown;
				FingerGestures.OnFingerUp += CheckFingerUp;
				FingerGestures.OnFingerMove += CheckFingerMove;

				controller.enabled = false;
				ColorDpad();
				GyroButton.SetActive(SystemInfo.supportsGyroscope);

				// Keeps the current forward direction but re-aligns cInner's up with world up,
				// which removes any roll.
				cInner.transform.LookAt(cInner.transform.position + cInner.transform.forward, Vector3.up);

				CheckFingerMove(fingerIndex, fingerPos);
			}
		}
	}

	void CheckFingerMove(int fingerIndex, Vector2 fingerPos)
	{
		if (this == null || !enabled)
		{
			OnDisable();
			return;
		}
		
		// Finger offset from the screen centre, scaled so that half the screen height equals 1. On
		// a 1080-pixel-high screen, a finger 270 pixels above centre gives y = 0.5.
		Vector2 XY = (fingerPos - new Vector2(Screen.width / 2, Screen.height / 2)) * 2f / Screen.height;

		Vector3 localDongle = dPadDongle.transform.parent.worldToLocalMatrix.MultiplyPoint(new Vector3(0f, UIRootHeight, 0) + new Vector3(XY.x, XY.y));

		// Clamps the dongle to the d-pad circle, so the stored values below stay within -1 to 1.
		if (localDongle.sqrMagnitude > dPadRange * dPadRange)
			localDongle = localDongle.normalized * dPadRange;

		dPadDongle.transform.localPosition = localDongle;
		
		xVal = localDongle.x / dPadRange;
		yVal = localDongle.y / dPadRange;
	}

	void CheckFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{
		if (this == null || !enabled)
		{
			OnDisable();
			return;
		}

		ResetDPadDongle();
	}

	void ResetDPadDongle()
	{
		if (this == null || !enabled)
		{
			OnDisable();
			return;
		}

		dPadDongle.transform.localPosition = Vector3.zero;
		xVal = yVal = 0;

		FingerGestures.OnFingerMove -= CheckFingerMove;
		FingerGestures.OnFingerUp -= CheckFingerUp;
		FingerGestures.OnFingerDown -= CheckFingerDown;
		// Removing before adding leaves exactly one finger-down subscription, even if one was
		// already attached.
		FingerGestures.OnFingerDown += CheckFingerDown;
	}
	
	void Update ()
	{
		// Volume is the mean of the absolute stick values; x 0.6 and y -0.2 give 0.4. With the
		// stick centred, volume fades toward 0 at 1 per second.
		float _vol = (Mathf.Abs(xVal) + Mathf.Abs(yVal)) * 0.5f;

		if (_vol > 0)
		{
			GetComponent<AudioSource>().volume = _vol;
		}
		else
		{
			GetComponent<AudioSource>().volume = Mathf.MoveTowards(GetComponent<AudioSource>().volume, 0, Time.deltaTime);
		}

		if (!controller.enabled) {
			// Starts the twist when cInner's up points more than 135° away from world up, meaning
			// the view is nearly upside down.
			if (Vector3.Angle(Vector3.up, cInner.transform.up) > 135.0f) {
				StartCoroutine(TwistCamera());
			}

			// Yaw turns about world up at up to 90° per second. Pitch turns about local right at
			// half that rate and is skipped while a twist runs.
			cInner.transform.Rotate(Vector3.up, xVal * (reverseXTilt ? -1 : 1) * 90.0f * Time.deltaTime, Space.World);
			if (!isTwisting)
			{
				cInner.transform.Rotate(Vector3.right, -yVal * (reverseYTilt ? -1 : 1) * 90.0f * Time.deltaTime * 0.5f, Space.Self);
			}
		}

		MeasureAccelerometer();
	}
	
	Vector3 lastVRRotation = Vector3.forward;
	float accelerometerTimer;
	
	void MeasureAccelerometer()
	{
		accelerometerTimer += Time.deltaTime;

		// Angle turned since the last recorded forward. Turning more than 5° restarts the idle
		// timer, hides the prompt and records the new forward.
		float _rotSpeed = Vector3.Angle(lastVRRotation, mCam.transform.forward);	
		if (_rotSpeed > 5) {
			accelerometerTimer = 0;
			if (lookAroundPrompt.activeSelf) {
				lookAroundPrompt.SetActive(false);
			}
		
			lastVRRotation = mCam.transform.forward;
		}

		// After 15 idle seconds, the prompt shows for 4 seconds unless it is already visible.
		if (accelerometerTimer > 15) {
			Debug.Log("trigger");
			accelerometerTimer = 0;
			if (!lookAroundPrompt.activeSelf) {
				StartCoroutine(GyroPrompt());
			}
		}
	}

	IEnumerator GyroPrompt ()
	{
		lookAroundPrompt.SetActive(true);
		yield return new WaitForSeconds(4);
		lookAroundPrompt.SetActive(false);
		accelerometerTimer = 0;		
	}
	
	public void EnableGyro()
	{
		controller.enabled = true;
		ColorDpad();
		GyroButton.SetActive(false);
		ResetDPadDongle ();
	}

	bool isTwisting;
	/// <summary>
	/// Guarded by isTwisting so that only one twist runs at a time. It rolls about local forward at
	/// 360° per second for 0.5 seconds and finishes with the remaining fraction, for exactly 180°
	/// in total.
	/// </summary>
	IEnumerator TwistCamera ()
	{
		if(isTwisting)
		{
			yield break;
		}

		isTwisting = true;

		yield return null;

		float twistTime = 0.5f;
		while (twistTime > Time.deltaTime)
		{
			twistTime -= Time.deltaTime;
			cInner.transform.Rotate(Vector3.forward, 360.0f * Time.deltaTime, Space.Self);
			yield return null;
		}

		cInner.transform.Rotate(Vector3.forward, 360.0f * twistTime, Space.Self);
		yield return null;

		isTwisting = false;
	}

	public UISlider zoomSlider;
	public void ZoomCamera()
	{
		// A slider value of 0 gives maxCameraFOV and 1 gives minCameraFOV. With the defaults, 0.5
		// gives 42.5.
		zoomCamera.fieldOfView = Mathf.Lerp(maxCameraFOV, minCameraFOV, UIProgressBar.current.value);
	}

	public void DeleteLookAroundPrompt() {
		lookAroundPrompt.SetActive(false);
	}
}
