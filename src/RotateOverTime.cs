using UnityEngine;

public class RotateOverTime : MonoBehaviour
{
    public Vector3 RotateAmount = Vector3.zero;
    public bool isLocal = true;

    // Update is called once per frame
    void FixedUpdate()
    {
        // Runs in FixedUpdate, so RotateAmount degrees apply per physics step rather than per
        // frame.
        transform.Rotate(RotateAmount, isLocal ? Space.Self : Space.World);
    }
}
