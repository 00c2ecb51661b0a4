/*
 * Shows AssetBundleReference's download progress in a fill bar and a whole-percent label, e.g.
 * 0.456 shows 46%.
 */
using UnityEngine;

public class SceneLoadProgressBar : MonoBehaviour {

    public UILabel percLabel;
    public UIProgressBar fillBar;

    // Update is called once per frame
    void Update()
    {
        fillBar.value = AssetBundleReference.i.downloadProgressFloat;
        percLabel.text = string.Format("{0:0.}%", fillBar.value * 100f);

    }
}
