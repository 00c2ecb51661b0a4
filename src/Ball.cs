/*
 * Moves a ball from its position to a target over a set time, blending linearly with an optional
 * sine arc, and gives a point through SinglePlayer when a shot lands.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
	public float arcHeight = 5f;

	private Transform target;

	private Vector3 startPosition;

	private Vector3 targetPosition;

	private float flightTime;

	private float flightTimer;

	private bool doesArc;

	private bool isShot;

	private bool flying;

	public void KickBall(float _time, Transform _target, bool _arc)
	{
		// Kick clears target, so it must be set after the call; the ball then follows the moving
		// transform every frame.
		this.Kick(_time, _target.position, _arc, false);
		this.target = _target;
	}

	public void ShootGoal(float _time, Vector3 _position, bool _arc)
	{
		this.Kick(_time, _position, _arc, true);
	}

	private void Kick(float _time, Vector3 _position, bool _arc, bool _shot)
	{
		this.target = null;
		this.startPosition = base.transform.position;
		this.targetPosition = _position;
		this.flightTime = _time;
		this.flightTimer = 0f;
		this.doesArc = _arc;
		this.isShot = _shot;
		this.flying = true;
	}

	private void Update()
	{
		if (!this.flying)
		{
			return;
		}
		this.flightTimer += Time.deltaTime;
		// A flight time of zero or less lands the ball on the first frame; with 0.5 s of flight,
		// 0.25 s in gives t = 0.5, the arc's peak of arcHeight.
		float t = (this.flightTime > 0f) ? Mathf.Clamp01(this.flightTimer / this.flightTime) : 1f;
		if (this.target != null)
		{
			this.targetPosition = this.target.position;
		}
		Vector3 position = Vector3.Lerp(this.startPosition, this.targetPosition, t);
		if (this.doesArc)
		{
			position.y += Mathf.Sin(t * Mathf.PI) * this.arcHeight;
		}
		base.transform.position = position;
		if (t >= 1f)
		{
			this.flying = false;
			if (this.isShot)
			{
				SinglePlayer.instance.GainPoint();
			}
		}
	}
}
