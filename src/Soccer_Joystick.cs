/*
 * Drives an on-screen thumbstick from finger drags and turns its offset into a normalized movement
 * vector. Drag events move and clamp the thumb, and drag end records where it springs back from.
 * Update eases the thumb back to center, shows a hint hand after idle time, tints the thumb by
 * ball ownership and publishes baseMovementDirection.
 */
using UnityEngine;

public class Soccer_Joystick : MonoBehaviour
{
	public Transform joystickThumb;

	public Vector3 baseMovementDirection;

	private bool isDragging;

	private Vector3 startPos;

	private float snapTimeCache;

	public float xDistanceLimit = 50f;

	public float yDistanceLimit = 50f;

	public GameObject animationHand;

	private float animationTimer = 5f;

	private void OnEnable()
	{
		FingerGestures.OnFingerDragMove += new FingerGestures.FingerDragMoveEventHandler(this.OnDragMove);
		FingerGestures.OnFingerDragEnd += new FingerGestures.FingerDragEndEventHandler(this.OnDragEnd);
		this.animationHand.SetActive(false);
	}

	private void OnDisable()
	{
		FingerGestures.OnFingerDragMove -= new FingerGestures.FingerDragMoveEventHandler(this.OnDragMove);
		FingerGestures.OnFingerDragEnd -= new FingerGestures.FingerDragEndEventHandler(this.OnDragEnd);
	}

	/// <summary>
	/// Handles drags from any finger anywhere on screen, without checking the finger number or
	/// position; any drag also cancels the hint animation.
	/// </summary>
	private void OnDragMove(int _fingerNum, Vector2 fingerPos, Vector2 fingerDelta)
	{
		if (base.GetComponent<Animation>().isPlaying || this.animationHand.active)
		{
			base.GetComponent<Animation>().Stop();
			this.animationHand.SetActive(false);
		}
		this.isDragging = true;
		this.joystickThumb.localPosition += new Vector3(fingerDelta.x, fingerDelta.y, 0f);
		// Each axis is clamped on its own, so the thumb stays in a square of ±50 by default and a
		// diagonal can reach (50, 50).
		if (this.joystickThumb.localPosition.x > this.xDistanceLimit)
		{
			this.joystickThumb.localPosition = new Vector3(this.xDistanceLimit, this.joystickThumb.localPosition.y, 0f);
		}
		if (this.joystickThumb.localPosition.x < -this.xDistanceLimit)
		{
			this.joystickThumb.localPosition = new Vector3(-this.xDistanceLimit, this.joystickThumb.localPosition.y, 0f);
		}
		if (this.joystickThumb.localPosition.y > this.yDistanceLimit)
		{
			this.joystickThumb.localPosition = new Vector3(this.joystickThumb.localPosition.x, this.yDistanceLimit, 0f);
		}
		if (this.joystickThumb.localPosition.y < -this.yDistanceLimit)
		{
			this.joystickThumb.localPosition = new Vector3(this.joystickThumb.localPosition.x, -this.yDistanceLimit, 0f);
		}
	}

	private void OnDragEnd(int _fingerNum, Vector2 fingerPos)
	{
		this.isDragging = false;
		this.startPos = this.joystickThumb.localPosition;
		this.snapTimeCache = Time.time;
		this.animationTimer = 10f;
	}

	private void Update()
	{
		if (!this.isDragging)
		{
			this.animationTimer -= Time.deltaTime;
			// The timer starts at 5 and is reset to 10 on each release, so the hint appears after
			// that much idle time and keeps playing while idle.
			if (this.animationTimer <= 0f)
			{
				this.animationHand.SetActive(true);
				base.GetComponent<Animation>().Play();
			}
			// Eases the thumb back to center over 0.1 s: 0.05 s after release t is 0.5, halfway;
			// Lerp clamps t at 1, so the thumb then stays at zero.
			this.joystickThumb.localPosition = Vector3.Lerp(this.startPos, Vector3.zero, (Time.time - this.snapTimeCache) / 0.1f);
		}
		if (InGameState_Script.instance == null)
		{
			return;
		}
		// With no owner the tint keeps its last colour.
		if (InGameState_Script.instance.sphere.owner != null)
		{
			if (InGameState_Script.instance.sphere.owner.CompareTag("PlayerTeam1"))
			{
				this.joystickThumb.GetComponent<UISprite>().color = Color.green;
			}
			else
			{
				this.joystickThumb.GetComponent<UISprite>().color = Color.white;
			}
		}
		Vector3 direction = new Vector3(0f, 0f, 0f);
		// Offsets map to [-1, 1]: a thumb at x = 25 with a limit of 50 gives 0.5. The y axis
		// carries vertical screen movement and z stays 0; when InGameState_Script.instance is
		// null, the early return above leaves the previous vector in place.
		direction.x = this.joystickThumb.localPosition.x / this.xDistanceLimit;
		direction.y = this.joystickThumb.localPosition.y / this.yDistanceLimit;
		this.baseMovementDirection = direction;
	}
}
