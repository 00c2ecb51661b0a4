/*
 * Moves the object on a circle of the given radius around its parent's origin, in the plane
 * perpendicular to the chosen local axis. speed is turns per second and offset is a phase in
 * fractions of a turn.
 */
using UnityEngine;

namespace PeriodicTable
{
	[ExecuteInEditMode]
	public class MoveInCircle : MonoBehaviour
	{
		public float radius;
		public float offset;
		public Axis axis;
		public float speed;
		public bool faceForward;
		
		float startTime;
		
		public enum Axis
		{
			XLocal, YLocal, ZLocal
		}
		
		// Use this for initialization
		void Start()
		{
			startTime = Time.realtimeSinceStartup;
		}
		
		// Update is called once per frame
		void Update()
		{
			float deltaTime = Time.realtimeSinceStartup-startTime;
			// Elapsed real time is multiplied by the current timeScale; outside play mode it is
			// fixed at 0, so in the editor the object sits at its offset phase.
			deltaTime*=Time.timeScale;
			if(!Application.isPlaying) {
				deltaTime= 0f;
			}
			// E.g. speed 0.5 and offset 0.25: at 1 s the angle is π + 0.5π = 1.5π, giving sin =
			// -radius and cos = 0.
			float sin = Mathf.Sin(deltaTime*Mathf.PI*2*speed+offset*Mathf.PI*2) * radius;
			float cos = Mathf.Cos(deltaTime*Mathf.PI*2*speed+offset*Mathf.PI*2) * radius;
			
			// Apply the result.
			switch(axis)
			{
			case Axis.XLocal:
				transform.localPosition = new Vector3(0f, sin, cos);
				break;
			case Axis.YLocal:
				transform.localPosition = new Vector3(sin, 0f, cos);
				break;
			case Axis.ZLocal:
				transform.localPosition = new Vector3(sin, cos, 0f);
				break;
			}
			if(faceForward) {
				transform.rotation = Quaternion.identity;
			}
		}
	}
}
