/*
 * Sweeps a scan line between two markers, taking lineSpeed seconds each way. It is upright while
 * its local y falls and turned 180 degrees on Z while it rises, and a second positioner copies the
 * same position and rotation.
 */
using UnityEngine;

namespace PeriodicTable {
	public class PauseScanline : MonoBehaviour {

		public Transform ping_Line;
		public Transform pong_Line;
		public Transform linePositioner;
		public Transform linePositioner2;

		public UITexture scanLine;
	
		float lastY;
		public float lineSpeed = 5;
		// Update is called once per frame
		void Update () {
			linePositioner.position = Vector3.Lerp(ping_Line.position, pong_Line.position, Mathf.PingPong(Time.time, lineSpeed)/lineSpeed);
			if (linePositioner.localPosition.y < lastY){
				linePositioner.rotation = Quaternion.identity;
			}
			else
			{
				linePositioner.rotation = Quaternion.Euler(0, 0, 180);
			}
			// Stored after comparing, so the next frame can tell the direction of travel.
			lastY = linePositioner.localPosition.y;
			linePositioner2.position = linePositioner.position;
			linePositioner2.rotation = linePositioner.rotation;
		}
	}	
}
