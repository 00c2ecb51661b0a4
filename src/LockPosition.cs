using UnityEngine;

public class LockPosition : MonoBehaviour
{
    public bool lockX;
    public bool lockY;
    public bool lockZ;

    /// <summary>
    /// These are local-space values for the locked axes. Unlocked axes keep whatever position they
    /// already have.
    /// </summary>
    public float initialX;
    public float initialY;
    public float initialZ;

	void Start () {
	}

    // Late update so it gets reset at the end of the frame (after tweeners, etc)
    void LateUpdate()
    {
        Vector3 v3 = transform.localPosition;
        if (lockX)
        {
            v3.x = initialX;
        }
        if (lockY)
        {
            v3.y = initialY;
        }
        if (lockZ)
        {
            v3.z = initialZ;
        }

        transform.localPosition = v3;
    }
}
