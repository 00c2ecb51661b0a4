/*
 * Poses and spins a doll for a dress-up view using touch gestures. While enabled it listens to
 * FingerGestures tap, drag and pinch events, and it stops listening on disable. A tap toggles
 * auto-rotation. A drag that starts on the collider named "BalloonHit" moves the hold point; any
 * other drag spins the doll through a Rigidbody and shifts it up or down. A pinch scales the doll.
 * Update slows the spin and calls ResetDoll whenever the zoom mode changes or the doll loses its
 * parent.
 */
using UnityEngine;
using System.Collections;

public class DressController : MonoBehaviour {

	/// <summary>
	/// Body and Head pick the anchor that ResetDoll parents the doll to; None, set in OnDisable,
	/// matches neither anchor, so no reparenting happens.
	/// </summary>
	public enum ZoomMode { Head, Body, None };

    public GameObject doll;
    public Transform princessHoldPos;
    public Transform princessHeadPos;

    float maxHoldZ = 1.229432f;
    float maxHeadZ = .6024181f;
	public ZoomMode cZoom = ZoomMode.Body;
    public GameObject[] playLights;

    public Camera UICam;
    public UnityEngine.AI.NavMeshAgent dollAgent;

	public float autoRotateSpeed = 10.0f;
    private Vector3 startingHoldPos;
    private Vector3 startingHeadPos;
    /// <summary>
    /// Holds the zoom mode applied by the last ResetDoll; Update compares it with cZoom to detect a
    /// change.
    /// </summary>
    public ZoomMode lZoom;
    bool isWaving = false;
    bool isPositioning = false;

    Vector3 initialBodyPos;
    Vector3 initialHeadPos;
    public GameObject cameraModeObject;
    public bool autoRotateActive;
    public GameObject cullField;

	/// <summary>
	/// World point under the pointer at the previous drag step, taken at the hold point's local z
	/// depth; OnDragMove moves the hold point by the difference.
	/// </summary>
	Vector3 dragPosition;

	/// <summary>
	/// Records the anchors' starting positions, which ResetDoll restores, then places the doll now
	/// that those positions exist.
	/// </summary>
	void Start() {
        startingHoldPos = princessHoldPos.localPosition;
        startingHeadPos = princessHeadPos.localPosition;
		
        ResetDoll();
    }
	
	/// <summary>
	/// Forces Body zoom and turns off the doll's NavMeshAgent while posing. OnDisable removes
	/// exactly these handlers, so repeated enable and disable cycles do not stack subscriptions.
	/// </summary>
	void OnEnable() {
        cullField.SetActive(true);
        dollAgent.enabled = false;
        cZoom = ZoomMode.Body;
        ResetDoll();

        FingerGestures.OnTap += OnTap;
        FingerGestures.OnDragBegin += HandleDragBegin;
        FingerGestures.OnDragEnd += HandleDragEnd;
        FingerGestures.OnDragMove += OnDragMove;
		FingerGestures.OnPinchMove += OnPinchMove;
    }

    void OnDisable() {        
        cullField.SetActive(false);
        cZoom = ZoomMode.None;
        FingerGestures.OnTap -= OnTap;
        FingerGestures.OnDragBegin -= HandleDragBegin;
        FingerGestures.OnDragEnd -= HandleDragEnd;
        FingerGestures.OnDragMove -= OnDragMove;
		FingerGestures.OnPinchMove -= OnPinchMove;
    }

	/// <summary>
	/// True when a ray from UICam through the mouse position hits any collider within 100 units;
	/// taps and spin drags are ignored in that case.
	/// </summary>
	public bool isUICamBlocked
	{
		get
		{
			Ray ray = UICam.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, 100))
			{
				return (true);
			}
			return (false);
		}
	}

    void OnTap(Vector2 pos) {
        if (isUICamBlocked) 
			return;
        autoRotateActive = !autoRotateActive;
    }

    /// <summary>
    /// Stores the starting pointer point so that the first OnDragMove measures from here.
    /// </summary>
    void HandleDragBegin(Vector2 fingerPos, Vector2 delta) {

        dragPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition.WithZ(princessHoldPos.localPosition.z));

        // Positioning can start only outside Head zoom and while cameraModeObject is active;
        // otherwise the drag falls through to spinning.
        if (cZoom != ZoomMode.Head && cameraModeObject.active) {
            RaycastHit hit;

            Ray ray = Camera.main.ScreenPointToRay(new Vector3(fingerPos.x, fingerPos.y, 0));
            if (Physics.Raycast(ray, out hit)) {
                if (hit.collider.gameObject.name == "BalloonHit") {
					
                    isPositioning = true;
                }
            }
        }
    }

    void HandleDragEnd(Vector2 fingerPos) {
        if (isPositioning) {
            isPositioning = false;
        }
    }

    void Update() {
        // Auto-rotation pauses while cameraModeObject is active; at the default speed of 10 the
        // doll turns 10 degrees per second about its up axis.
        if (autoRotateActive && !cameraModeObject.active) {
            doll.transform.Rotate(Vector3.up * Time.deltaTime * -autoRotateSpeed);
        }

        // Apply slow down rotation damping
		if (doll.GetComponent<Rigidbody>() != null) {
			// Above 1 rad/s the spin is scaled by 0.8 each frame: 5 becomes 4, then 3.2, and after
			// eight frames about 0.84, at which point the next frame zeroes it.
			if (doll.GetComponent<Rigidbody>().angularVelocity.magnitude > 1.0f) {
				doll.GetComponent<Rigidbody>().angularVelocity *= 0.8f;
			} else if (doll.GetComponent<Rigidbody>().angularVelocity.magnitude < -1.0f) {
				doll.GetComponent<Rigidbody>().angularVelocity *= -0.8f;
			} else {
				doll.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			}
		}

        // Make sure the doll is placed properly if the camera is zoomed in
        if (cZoom != lZoom) {
            ResetDoll();
        }

        // If something detached the doll while in Body or Head zoom, it is reattached to the
        // matching anchor.
        if (doll.transform.parent == null && (cZoom == ZoomMode.Body || cZoom == ZoomMode.Head)) {
            ResetDoll();
        }
    }

	public void TakeScreenShot()
	{
		Debug.Log("AttemptingScreenshot=====================");
		SocialPictureSharing.instance.CaptureScreenshotShowPrompt();
	}

    /// <summary>
    /// Cross-fades the parent's animation to "twirl", then back to "idle_01" after half a second;
    /// isWaving is true during that window.
    /// </summary>
    IEnumerator Wave() {
        isWaving = true;
        transform.parent.gameObject.GetComponent<Animation>().CrossFade("twirl");
        yield return new WaitForSeconds(.5f);
        transform.parent.gameObject.GetComponent<Animation>().CrossFade("idle_01");
        isWaving = false;
        StopCoroutine("Wave");
    }

    void OnDragMove(Vector2 fingerPos, Vector2 delta) {
        if (isPositioning) {
			// Adds the world-space pointer movement directly to the hold point's local position.
			Vector3 oldDragPos = dragPosition;
			dragPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition.WithZ(princessHoldPos.localPosition.z));
			princessHoldPos.localPosition += dragPosition - oldDragPos;
        }
        else if (!isUICamBlocked){
            // The Rigidbody is created on the first spin drag. Frozen position, no gravity and
            // zero angular drag leave the damping in Update as the only thing that slows it.
            if (doll.GetComponent<Rigidbody>() == null) {
                doll.AddComponent<Rigidbody>();
                doll.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
                doll.GetComponent<Rigidbody>().useGravity = false;
                doll.GetComponent<Rigidbody>().angularDrag = 0.0f;
            }
			autoRotateActive = false; // once user interacts with princess, stop autorotation
			// Horizontal drag sets spin about the doll's up axis, with the sign inverted.
			doll.GetComponent<Rigidbody>().angularVelocity = doll.transform.up * -delta.x;
            if (cZoom == ZoomMode.Body  ) {
                // For example, a 100-pixel upward drag on a 1000-pixel-high screen raises the doll
                // by 0.3 units.
                Vector3 newPos = princessHoldPos.localPosition + Vector3.up * (delta.y / Screen.height) * 3.0f;
                // The lower limit of -3 applies only on downward drags and the upper limit of 0.25
                // only on upward drags.
                if(delta.y < 0 && newPos.y < -3.0f )
                {
                    newPos.y = -3.0f;
                }
                if(delta.y > 0 ) {
					if(newPos.y > .25f)
					{
                    	newPos.y = .25f;
					}
                }
                princessHoldPos.localPosition = newPos;
            } 
        }
    }

    /// <summary>
    /// Scales by 0.01 per unit of pinch delta only while cameraModeObject is active, so scale 1.0
    /// with delta 10 becomes 1.1. The clamp to 0.25 to 1.5 runs on every pinch, even when no
    /// scaling happens.
    /// </summary>
    void OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta) {
		float newScale = doll.transform.localScale.x;

        if (cameraModeObject.activeSelf) {
            if ((delta > 0 && newScale < 1.5f) || (delta < 0 && newScale > .25f))
                newScale += delta * .01f;
        }

		doll.transform.localScale = Vector3.one * Mathf.Clamp(newScale, .25f, 1.5f);
	}

    /// <summary>
    /// ZoomHead and ZoomBody only set cZoom; Update sees that it differs from lZoom and calls
    /// ResetDoll.
    /// </summary>
    void ZoomHead() {
        cZoom = ZoomMode.Head;
    }

    void ZoomBody() {
        cZoom = ZoomMode.Body;
    }
	
    /// <summary>
    /// Restores both anchors and parents the doll to the anchor for cZoom, with zero offset,
    /// identity rotation and unit scale.
    /// </summary>
    public void ResetDoll() {
        doll.GetComponent<Animation>().Play("idle_01");

		// On the first enable, OnEnable runs before Start has recorded the positions, so the call
		// there only restarts the idle animation.
		if (startingHoldPos == Vector3.zero)
			return;
        princessHoldPos.localPosition = startingHoldPos;
        princessHeadPos.localPosition = startingHeadPos;
		if (cZoom == ZoomMode.Body) {
            doll.transform.parent = princessHoldPos;
            doll.transform.localPosition = Vector3.zero;
            doll.transform.localRotation = Quaternion.identity;
            doll.transform.localScale = Vector3.one;
        } else if (cZoom == ZoomMode.Head) {
            // Head zoom also switches off auto-rotation.
            autoRotateActive = false;
            doll.transform.parent = princessHeadPos;
            doll.transform.localPosition = Vector3.zero;
            doll.transform.localRotation = Quaternion.identity;
            doll.transform.localScale = Vector3.one;
		}
        // Marks the current mode as applied, which stops Update from resetting again.
        lZoom = cZoom;
    }
}
