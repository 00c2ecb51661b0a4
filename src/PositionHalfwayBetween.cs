/*
 * Every frame, including in the editor, moves this object to the midpoint between pointA and
 * pointB.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PositionHalfwayBetween : MonoBehaviour {

	public Transform pointA;
	public Transform pointB;
	
	void Update () {
		transform.position = Vector3.Lerp(pointA.position, pointB.position, 0.5f);
	}
}
