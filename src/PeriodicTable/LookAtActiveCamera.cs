using UnityEngine;

namespace PeriodicTable
{
	/// <summary>
	/// Update is empty, so this component does nothing each frame.
	/// </summary>
	public class LookAtActiveCamera : MonoBehaviour {

		// Update is called once per frame
		void Update () {
		
		}
	}
}
