/*
 * Plays a fixed win screen sequence each time the object is enabled. Every panel starts at alpha 0
 * and every widening sprite at width 54, then six half-second stages run one after another, about
 * 3 seconds in all.
 */
using System.Collections;
using UnityEngine;

public class WinScreenAnimation : MonoBehaviour
{
	public UIWidget backgroundWidget;
	public UIPanel [] fadeInPanels;
	public UIWidget [] wideningSprites;

    void OnEnable()
    {
        // It is started by name, so StopCoroutine with the same string can stop it.
        StartCoroutine("AnimateWinScreen");
    }

    IEnumerator AnimateWinScreen()
    {
        foreach (UIPanel fadeInPanel in fadeInPanels)
        {
            fadeInPanel.alpha = 0f;
        }

        foreach (UIWidget wideningSprite in wideningSprites)
        {
            wideningSprite.width = 54;
        }

        float tweenTime = 0.5f;
        float totalTweenTime = tweenTime;

        // Stage order: panel 4 fades in; sprite 0 widens; panel 0 fades while sprite 1 widens;
        // panel 1 fades while sprite 2 widens; then panel 2; then panel 3. This needs at least 5
        // fade panels and 3 widening sprites.
        while (tweenTime > 0)
        {
            tweenTime -= Time.deltaTime;
            fadeInPanels[4].alpha = Mathf.Lerp(0f, 1f, (1f - (tweenTime / totalTweenTime)));
            yield return null;
        }

        tweenTime = totalTweenTime;

        //Middle sprite
        while (tweenTime > 0)
        {
            tweenTime -= Time.deltaTime;
            // Width runs from 54 to 3562; halfway, at t 0.5, it is 54 + 0.5 * 3508 = 1808. Lerp's
            // clamp and CeilToInt let the last frame reach 3562.
            wideningSprites[0].width = Mathf.CeilToInt(Mathf.Lerp(54f, 3562f, (1f - (tweenTime / totalTweenTime))));
            yield return null;
        }

        tweenTime = totalTweenTime;

        //Second sprite
        while (tweenTime > 0)
        {
            tweenTime -= Time.deltaTime;
            fadeInPanels[0].alpha = Mathf.Lerp(0f, 1f, (1f - (tweenTime / totalTweenTime)));
            wideningSprites[1].width = Mathf.CeilToInt(Mathf.Lerp(54f, 3562f, (1f - (tweenTime / totalTweenTime))));
            yield return null;
        }

        tweenTime = totalTweenTime;

        //third sprite
        while (tweenTime > 0)
        {
            tweenTime -= Time.deltaTime;
            fadeInPanels[1].alpha = Mathf.Lerp(0f, 1f, (1f - (tweenTime / totalTweenTime)));
            wideningSprites[2].width = Mathf.CeilToInt(Mathf.Lerp(54f, 3562f, (1f - (tweenTime / totalTweenTime))));
            yield return null;
        }

        tweenTime = totalTweenTime;

		while (tweenTime > 0)
        {
            tweenTime -= Time.deltaTime;
            fadeInPanels[2].alpha = Mathf.Lerp(0f, 1f, (1f - (tweenTime / totalTweenTime)));
            yield return null;
        }

        tweenTime = totalTweenTime;

		while (tweenTime > 0)
        {
            tweenTime -= Time.deltaTime;
            fadeInPanels[3].alpha = Mathf.Lerp(0f, 1f, (1f - (tweenTime / totalTweenTime)));
            yield return null;
        }
    }
}
