/*
 * Spins the object about its local X, Y and Z axes in that order each frame, with rotDegree giving
 * degrees per second on each axis.
 */
using UnityEngine;

namespace PeriodicTable
{
	public class Rotate : MonoBehaviour
	{
		public Vector3 rotDegree;
		void Start() {
			
		}
		
		void Update()
		{
			transform.RotateAroundLocal(Vector3.right, rotDegree.x * Mathf.Deg2Rad * Time.deltaTime);
			transform.RotateAroundLocal(Vector3.up, rotDegree.y * Mathf.Deg2Rad * Time.deltaTime);
			transform.RotateAroundLocal(Vector3.forward, rotDegree.z * Mathf.Deg2Rad * Time.deltaTime);
		}
	}
}
