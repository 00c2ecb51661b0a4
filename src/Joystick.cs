/*
 * An on-screen joystick. A press that starts on this object's collider lets the thumb follow the
 * pointer within ±distance on each axis; after release the thumb slides back to centre. Every
 * frame the thumb offset divided by distance is sent through SendMessage to the receiver.
 */
using UnityEngine;

public class Joystick : MonoBehaviour {
    public GameObject joystickCoordinatesReceiver;
    public string joystickCoordinatesFunctionName;
    public Transform thumb;
    public float
    distance = 90f,
    flickbackSpeed = 1f;
    Camera uiCam;
    Vector2 joystickVector;
    bool joystickDown;

	// Update is called once per frame
	void Update () {
        HandleInput();
        if (joystickCoordinatesReceiver) {
            joystickCoordinatesReceiver.SendMessage(joystickCoordinatesFunctionName, joystickVector);
        }
	}

    void HandleInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            OnFingerDown();
        }
        else if (Input.GetMouseButton(0))
        {
            OnFinger();
        }
        else if (Input.GetMouseButtonUp(0))
        {
            OnFingerUp();
        }
        // When released, the thumb moves toward centre at flickbackSpeed local units per second.
        if (!joystickDown) {
            thumb.transform.localPosition = Vector3.MoveTowards(thumb.transform.localPosition, Vector3.zero,flickbackSpeed*Time.deltaTime);
        }
        // Normalises to -1..1, e.g. a thumb at local x 45 with distance 90 gives 0.5.
        joystickVector.x = thumb.transform.localPosition.x/distance;
        joystickVector.y = thumb.transform.localPosition.y / distance;
    }

    void OnFingerDown() {
        if (uiCam == null) {
            uiCam = UICamera.mainCamera;
        }

        RaycastHit hit;
        if (Physics.Raycast(uiCam.ScreenPointToRay(Input.mousePosition), out hit))
        {
            // Only presses that hit this object's own collider grab the thumb.
            if (hit.collider == GetComponent<Collider>()) {
                joystickDown = true;
            }
        }
            
    }

    void OnFinger() {
        if (joystickDown) {
            // The pointer is placed in world space, then read back as local position so the clamp
            // and z reset work in the joystick's frame.
            Vector3 worldPos = uiCam.ScreenToWorldPoint(Input.mousePosition);
            thumb.transform.position = worldPos;
            worldPos = thumb.transform.localPosition;
            worldPos.x = Mathf.Clamp(worldPos.x, -distance, distance);
            worldPos.y = Mathf.Clamp(worldPos.y, -distance, distance);
            worldPos.z = 0f;
            thumb.transform.localPosition = worldPos;
            }


    }

    void OnFingerUp() {
        joystickDown = false;

    }
}
