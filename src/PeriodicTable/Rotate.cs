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
			transform.RotateAroundLocal(Vector3.right, rotDegree.x * Time.deltaTime);
			transform.RotateAroundLocal(Vector3.up, rotDegree.y * Time.deltaTime);
			transform.RotateAroundLocal(Vector3.forward, rotDegree.z * Time.deltaTime);
		}
	}
}
