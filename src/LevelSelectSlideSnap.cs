/*
 * After a horizontal drag ends, snaps a scrolled panel to a grid cell and points the load and save
 * buttons at the princess in that cell. SetSnap picks the target offset when FingerGestures
 * reports the end of a drag. Update then eases the panel toward that target every frame, until the
 * next drag begins and clears isSnapping. OnEnable resets the panel to zero and adds the gesture
 * subscriptions, and OnDisable removes them.
 */
using UnityEngine;

public class LevelSelectSlideSnap : MonoBehaviour {

	public UIGrid uiGridSorter;
	public UIPanel uiPanelSorter;
	public Transform uiPanelTransform;
	
	public float xClippingOffsetInitial = 0;
	public float xTransformOffsetInitial = 0;

	public float gridOffset { get { return uiGridSorter.cellWidth; } }

	public bool isSnapping = false;

	public float desiredPosition = 0;

	public SendMessageOnTap loadButton, saveButton;

	// Use this for initialization
	void Start () {
		xClippingOffsetInitial = uiPanelSorter.clipRange.x;
		xTransformOffsetInitial = transform.localPosition.x;
	}
	
	void OnEnable() {
		uiPanelTransform.localPosition = Vector3.zero;
		desiredPosition = 0;

		FingerGestures.OnDragEnd += SetSnap;
		FingerGestures.OnDragBegin += StopSnapping;
	}

	void OnDisable() {
		FingerGestures.OnDragEnd -= SetSnap;
		FingerGestures.OnDragBegin -= StopSnapping;
	}

	void SetSnap (Vector2 pos1) {
		// deltaNow is the panel's x position measured from the clip x recorded in Start.
		float deltaNow = uiPanelTransform.localPosition.x - xClippingOffsetInitial;

		// The cast truncates the cell count toward zero, and one more cell to the left is added
		// when the remainder is past half a cell. With cellWidth 900 and deltaNow -1400: the
		// quotient -1.55 becomes -1, the remainder 500 is above 450, so the result is -2 and the
		// target is -1800.
		int cellMultipx = (int)((deltaNow / gridOffset) + (((Mathf.Abs (deltaNow % gridOffset) > (gridOffset * 0.5f))) ? -1 : 0));

		if (cellMultipx == uiGridSorter.transform.GetChildCount ()) {
			cellMultipx --;
		}

		desiredPosition = Mathf.Min (cellMultipx * gridOffset, 0);

		// The target is clamped to the range from -900 × (children - 1) to 0. With 4 children the
		// leftmost target is -2700.
		if (desiredPosition < (-900 * (uiGridSorter.transform.childCount - 1))) {
			desiredPosition = (-900 * (uiGridSorter.transform.childCount - 1));
		}

		if (desiredPosition > 0) {
			desiredPosition = 0;
		}

		UpdateChildButton (desiredPosition);

		isSnapping = true;
	}

	void UpdateChildButton (float atDesiredPosition) {
		Transform[] dets = uiGridSorter.GetComponentsInChildren<Transform>();

		GameObject obj = null;

		foreach (Transform t in dets) {
			if (t == uiGridSorter.transform) {
				continue;
			}
			if (t.transform.parent != uiGridSorter.transform) {
				continue;
			}

			// The chosen child is the one whose local x is within 50 units of the negated target,
			// which is the cell that lands at the panel origin.
			if (Mathf.Abs (t.transform.localPosition.x + atDesiredPosition) < 50) {

				obj = t.gameObject;
				break;
			}
		}

		if (obj != null) {
			// Both buttons get the same princess number as their option. SendMessageOnTap sends
			// that option with its message on click.
			saveButton.option = obj.GetComponent<PrincessSaveNode>().princessNumber;
			loadButton.option = obj.GetComponent<PrincessSaveNode>().princessNumber;
		}
	}

	void StopSnapping (Vector2 pos1, Vector2 pos2) {
		isSnapping = false;
	}

	// Update is called once per frame
	void Update () {
		UpdateSnap ();
	}

	public float frameOffset = 0;

	void UpdateSnap () {
		if (!isSnapping) {
			return;
		}

		frameOffset = uiPanelTransform.localPosition.x - desiredPosition;

		// Each frame the panel moves a fraction of the remaining gap (4 × deltaTime), so the
		// motion eases out. At 60 fps that is about 6.7% of the gap per frame.
		frameOffset *= Time.deltaTime * 4;

		Vector3 temp = uiPanelTransform.localPosition;
		temp.x -= frameOffset;
		uiPanelTransform.localPosition = temp;

	}
}
