/*
 * Extension that returns a transform to its parent-relative default: origin, no rotation and unit
 * scale.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static void ResetTransform(this Transform _transform)
    {
        _transform.localPosition = Vector3.zero;
        _transform.localRotation = Quaternion.identity;
        _transform.localScale = Vector3.one;
    }
}
