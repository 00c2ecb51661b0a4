/*
 * Marks the ball dead once it touches an object tagged Ground.
 */
using UnityEngine;

public class Basketball_Ball : MonoBehaviour
{
	public bool deadBall;

	void OnCollisionEnter (Collision _col)
	{
		if(_col.collider.CompareTag("Ground"))
		{
			deadBall = true;
		}
	}
}
