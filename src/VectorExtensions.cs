/*
 * Each returns a copy of the vector with one axis replaced.
 */
using UnityEngine;

public static class VectorExtensions {
	public static Vector3 WithY(this Vector3 v, float y) {
		v.y = y;
		return v;
	}
	public static Vector3 WithZ(this Vector3 v, float z) {
		v.z = z;
		return v;
	}
}
