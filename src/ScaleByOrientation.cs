/*
 * Sets a uniform local scale by screen orientation, rescaling only when landscape and portrait
 * swap. In portrait with minMaxScaleInPortrait, the scale runs from minPortraitScale at 9:16 to
 * maxPortraitScale at 3:4. For example, 1080×1920 gives 0.4, 1536×2048 gives 0.7, and an aspect of
 * 0.65625 gives 0.55.
 */
using UnityEngine;
[ExecuteInEditMode]
public class ScaleByOrientation : MonoBehaviour {
    public float
        landscapeScale = 1f,
        portraitScale = 0.7f,
        minPortraitScale = 0.4f,
        maxPortraitScale = 0.7f;
    bool
        landscapeActive,
        lastOrientationActive;
    public bool minMaxScaleInPortrait;
    float lastAspectRatio;

    void OnEnable()
    {
        // SetScale is forced here because lastOrientationActive may already match and CheckScale
        // would then skip it.
        CheckScale();
        SetScale();
    }

    // Update is called once per frame
    void Update () {
        CheckScale();
	}

    void CheckScale()
    {
        landscapeActive = Screen.width > Screen.height;
        // Aspect changes within the same orientation do not rescale.
        if (landscapeActive != lastOrientationActive)
        {
            SetScale();
        }
    }

    void SetScale()
    {
        lastOrientationActive = landscapeActive;
        if (minMaxScaleInPortrait && !landscapeActive)
        {

            float portraitMinAspect = 9f / 16f;
            float portraitMaxAspect = 3f / 4f;
            float portraitRange = portraitMaxAspect - portraitMinAspect;
            float curAspect = Mathf.Clamp((float)Screen.width / (float)Screen.height - portraitMinAspect, 0, portraitRange);
            transform.localScale = Vector3.one * Mathf.Lerp(minPortraitScale, maxPortraitScale, curAspect/ portraitRange);
        }
        else {
            transform.localScale = Vector3.one * (landscapeActive ? landscapeScale : portraitScale);
        }
    }
}
