/*
 * Scrolls the UITexture's UV rect by scrollX and scrollY per second, doing nothing when both are
 * zero, and calls MarkAsChanged so NGUI redraws it.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class ScrollUITexture : MonoBehaviour {
    public float
        scrollY,
        scrollX;
    UITexture
        myTex;

	// Update is called once per frame
	void Update () {
        if (scrollX == 0 && scrollY == 0)
            return;
        if (myTex == null)
        {
            myTex = GetComponent<UITexture>();
        }
        Rect temp = myTex.uvRect;
        temp.x += scrollX * Time.deltaTime;
        temp.y += scrollY * Time.deltaTime;
        // Offsets past ±10 jump back to 0, which keeps the values small.
        if (temp.x > 10f || temp.x < -10f) {
            temp.x = 0f;
        }
        if (temp.y > 10f || temp.y < -10f) {
            temp.y = 0f;
        }

        myTex.uvRect = temp;
        myTex.MarkAsChanged();
    }
}
