using UnityEngine;

namespace PeriodicTable {
	public class CopyPosition : MonoBehaviour {

		public Transform target;
		// Update is called once per frame
		void Update () {
			// Follows world position only, not rotation or scale, and stays in place while the
			// target is null.
			if (target != null) transform.position = target.position;
		}
	}
}
