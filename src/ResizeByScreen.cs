/*
 * Sizes an NGUI element to a fraction of the screen, measured in UIRoot's virtual pixels. A widget
 * without a panel gets its width and height set, a panel gets its clip region set, and anything
 * else gets its localScale set. The check runs on enable and every Update, also in the editor. The
 * UIRoot is found once and shared statically.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ResizeByScreen : MonoBehaviour {
    public bool
        scaleWidth = false,
        scaleHeight = false;
    public bool setHeightToWidth;
    public bool yIsZ;
    public bool zOne;
    public int
        widthPadding = 0,
        heightPadding = 0;
    public float percentWidth = 1f, percentHeight = 1f;

    /// <summary>
    /// Set by each check method just before any resize uses it.
    /// </summary>
    private float
        scaleFactor;
    public bool dontRescale;

    UIWidget widget;
    UIPanel panel;
    static UIRoot uiRoot;

    void OnEnable() {
        widget = GetComponent<UIWidget>();
        panel = GetComponent<UIPanel>();

        // Widgets are sized by width and height, so their scale is reset to one unless dontRescale
        // is set.
        if (widget != null && !dontRescale)
        {
            transform.localScale = Vector3.one;
        }

        if(uiRoot == null)
        {
            uiRoot = FindObjectOfType(typeof(UIRoot)) as UIRoot;
        }
        if (widget != null && panel == null) {
            CheckSizeWidget();
        }
        else if(panel != null)
        {
            CheckSizePanel();
        }
        else {
            CheckSize();
        }
    }



    void Update() {

        if (widget != null && panel == null) {
            CheckSizeWidget();
        }
        else if(panel != null)
        {
            CheckSizePanel();
        }
        else
        {
            CheckSize();
        }
        // setHeightToWidth turns off scaleHeight, and widgets clear the options that apply only to
        // localScale.
        if (setHeightToWidth) {
            scaleHeight = false;
        }
        if (widget) {
            setHeightToWidth = zOne = yIsZ = false;
        }
    }
    void CheckSize() {
        // Converts screen pixels to UI units, e.g. activeHeight 720 on a 1440-pixel screen gives
        // 0.5; a width of 2560 × 0.5 × 1 − padding 20 gives 1260.
        float rat = uiRoot.activeHeight* 1f / Screen.height;
        scaleFactor = rat;
        if (scaleWidth)
        {
            // ResizeMe sets height as well, so a width mismatch returns without the height check.
            if (transform.localScale.x != Screen.width * scaleFactor * percentWidth - widthPadding) {
                ResizeMe();
                return;
            }
        }
        if (scaleHeight)
        {
            if (transform.localScale.z != Screen.height * scaleFactor * percentHeight - heightPadding) {
                ResizeMe();
            }
        }

    }
    void ResizeMe() {
        Vector3 temp = transform.localScale;
        if (scaleWidth) {
            temp.x = Screen.width * scaleFactor * percentWidth - widthPadding;
        }
        if (scaleHeight) {
            temp.z = Screen.height * scaleFactor * percentHeight - heightPadding;
            // y copies the computed height before zOne sets z to 1, so y keeps the real value.
            if (yIsZ) {
                temp.y = temp.z;
            }
            if (zOne) {
                temp.z = 1f;
            }
        }
        else if (setHeightToWidth) {
            temp.z = Screen.width * scaleFactor * percentWidth - widthPadding;
            if (yIsZ) {
                temp.y = temp.z;
            }
            if (zOne) {
                temp.z = 1f;
            }
        }
        transform.localScale = temp;
    }

    void CheckSizeWidget() {
        float rat = uiRoot.activeHeight * 1f / Screen.height;

        scaleFactor = rat;
        if (scaleWidth) {
            if (widget.width != Screen.width * scaleFactor * percentWidth - widthPadding) {
                ResizeMeWidget();

            }
        }
        if (scaleHeight) {
            if (widget.height != Screen.height * scaleFactor * percentHeight - heightPadding) {
                ResizeMeWidget();
            }
        }

    }
    void ResizeMeWidget() {

        if (scaleWidth) {
            // The cast truncates toward zero, e.g. 1259.7 becomes 1259.
            widget.width = (int)(Screen.width * scaleFactor * percentWidth - widthPadding);

        }
        if (scaleHeight) {
            widget.height = (int)(Screen.height * scaleFactor * percentHeight - heightPadding);

        }

    }

    void CheckSizePanel() {
        float rat = uiRoot.activeHeight * 1f / Screen.height;
        scaleFactor = rat;
        // Only clipped panels are changed; z and w of baseClipRegion hold the clip width and
        // height.
        if (panel.clipping != UIDrawCall.Clipping.None) {
            Vector4 baseRegion = panel.baseClipRegion;

            if (scaleWidth)
                baseRegion.z = Screen.width * rat * percentWidth - widthPadding;
            if (scaleHeight)
                baseRegion.w = Screen.height * rat * percentHeight - heightPadding;

            panel.baseClipRegion = baseRegion;
        }

    }


}
