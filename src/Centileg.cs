/*
 * Swings a leg between two rotations 30 degrees either side of its rest pose on local Y while the
 * parent Animation plays "Walk", and holds the rest pose otherwise; legGroup shifts the phase by
 * 0.055 s per group.
 */
using UnityEngine;

public class Centileg : MonoBehaviour {
	public Animation parentAnim;
	public int legGroup;
	float initialWaitTime;
	Quaternion currentRot;
	Quaternion[] extensionRots = new Quaternion[2];
	float xMoveDirection = 30;
	public float swapTotalTime = 0.4f;
	void Awake()
	{
		currentRot = transform.localRotation;
		extensionRots[0] = extensionRots[1] = currentRot;
		extensionRots[0].eulerAngles +=  Vector3.zero.WithY(-xMoveDirection);
		extensionRots[1].eulerAngles +=  Vector3.zero.WithY(xMoveDirection);
	}
	void OnEnable()
	{
		initialWaitTime = legGroup * 0.055f;
	}
	void LateUpdate () {
		if (!parentAnim.IsPlaying("Walk"))
		{
			transform.localRotation = currentRot;
			return;
		}
		// PingPong divided by swapTotalTime runs 0 to 1 and back, so with 0.4 s one swing takes
		// 0.4 s and a full cycle 0.8 s.
		transform.localRotation = Quaternion.Lerp(extensionRots[0], extensionRots[1], Mathf.PingPong(Time.time + initialWaitTime, swapTotalTime)/swapTotalTime);
	}
}
