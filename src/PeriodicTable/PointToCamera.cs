using UnityEngine;

namespace PeriodicTable
{
	/// <summary>
	/// Turns the object each frame to face target, using target's up or its own as the up hint;
	/// inverse then turns it 180 degrees about its local Y.
	/// </summary>
	public class PointToCamera : MonoBehaviour
	{
		public bool inverse;
		public Transform target;
		public bool targetUp = true;
		
		void Update()
		{
			transform.LookAt(target, targetUp ? target.up : transform.up);
			if(inverse) {
				transform.rotation = transform.rotation * Quaternion.AngleAxis(180f,Vector3.up);
			}
		}
	}
}
