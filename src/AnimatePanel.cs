/*
 * Animates a UI panel open and closed with coroutines. It either slides a PositionByScreen
 * positioner across the screen or grows a sprite's width and then its height, with alpha fades
 * around those steps. OnEnable puts the sprite at its minimum size, hides fadePanels and then
 * opens by default. OpenPanel and ClosePanel both start TweenPanel, which keeps isTweening set for
 * its whole run, so calls made while a tween is running are dropped rather than queued.
 */
using System.Collections;
using UnityEngine;

public class AnimatePanel : MonoBehaviour
{
    public enum PanelAnimationType
    {
        Slide,
        Scale
    }

    /// <summary>
    /// Slide moves positioner.positionByX and Scale resizes panelAnimation_Sprite, but OnEnable
    /// resets the sprite's size in either mode.
    /// </summary>
    public PanelAnimationType animationType = PanelAnimationType.Scale;
    /// <summary>
    /// These fade together with the width step of the Scale animation, before fadePanels; the Slide
    /// animation never touches them.
    /// </summary>
    public UIPanel[] fadePanelsFirst;
    public UIPanel [] fadePanels;
    public UIWidget panelAnimation_Sprite;
    public int panelAnimation_MinX;
    public int panelAnimation_MaxX;
    public int panelAnimation_MinY;
    public int panelAnimation_MaxY;
    public bool animateOnEnable = true;
    /// <summary>
    /// Read only when animationType is Slide.
    /// </summary>
    public PositionByScreen positioner;
    [HideInInspector]
    public bool isTweening;

    private void OnEnable()
    {
        isTweening = false; //a tween cut off by deactivation never cleared the flag
		panelAnimation_Sprite.width = panelAnimation_MinX;
		panelAnimation_Sprite.height = panelAnimation_MinY;

        foreach (UIPanel panelToFade in fadePanels)
        {
            panelToFade.alpha = 0;
        }

        if (animateOnEnable)
            OpenPanel();
    }

    public void OpenPanel()
    {
        if (isTweening)
            return;

        StartCoroutine(TweenPanel(true));
    }

    public void ClosePanel()
    {
        if (isTweening)
            return;

        StartCoroutine(TweenPanel(false));
    }

    /// <summary>
    /// Each stage counts tweenTime down from 0.5 seconds and feeds progress 1 - tweenTime/0.5 into
    /// Mathf.Lerp. Lerp clamps that progress to 0..1, so a last frame that overshoots below zero
    /// still lands on the end value. Example: with MinX 100 and MaxX 900, 0.125 s elapsed gives
    /// progress 0.25 and a width of 300. Opening takes 1.0 s for Slide and 1.5 s for Scale, and
    /// closing runs the same stages in reverse order.
    /// </summary>
    private IEnumerator TweenPanel(bool _tweenIn)
    {
        isTweening = true;

        float tweenTime = 0.5f;
        float totalTweenTime = tweenTime;

        if(_tweenIn)
        {
            if (animationType == PanelAnimationType.Slide)
            {
                while (tweenTime > 0f)
                {
                    tweenTime -= Time.deltaTime;
                    // positionByX goes from 1.5 to 0.5 screen widths, and PositionByScreen turns
                    // that fraction into a local x.
                    positioner.positionByX = Mathf.Lerp(1.5f, 0.5f, (1 - (tweenTime / totalTweenTime)));
                    yield return null;
                }
            }
            else
            {
                while (tweenTime > 0)
                {
                    tweenTime -= Time.deltaTime;
                    panelAnimation_Sprite.width = Mathf.FloorToInt(Mathf.Lerp(panelAnimation_MinX, panelAnimation_MaxX, (1 - (tweenTime / totalTweenTime))));
                 
                    foreach (UIPanel panelToFade in fadePanelsFirst)
                    {
                        panelToFade.alpha = Mathf.Lerp(0f, 1f, (1 - (tweenTime / totalTweenTime)));
                    }
                    yield return null;
                }

                // Each stage resets tweenTime before its loop; without the reset the next while
                // loop would be skipped, because tweenTime is already at or below zero.
                tweenTime = totalTweenTime;

                panelAnimation_Sprite.width = panelAnimation_MaxX;

                while (tweenTime > 0)
                {
                    tweenTime -= Time.deltaTime;
                    panelAnimation_Sprite.height = Mathf.FloorToInt(Mathf.Lerp(panelAnimation_MinY, panelAnimation_MaxY, (1 - (tweenTime / totalTweenTime))));
                    yield return null;
                }

                tweenTime = totalTweenTime;

                panelAnimation_Sprite.height = panelAnimation_MaxY;
            }

            tweenTime = totalTweenTime;

            // This is the last opening stage for both types: fadePanels fade from 0 to 1.
            while (tweenTime > 0)
            {
                tweenTime -= Time.deltaTime;
                foreach (UIPanel panelToFade in fadePanels)
                {
                    panelToFade.alpha = Mathf.Lerp(0f, 1f, (1 - (tweenTime / totalTweenTime)));
                }
                yield return null;
            }
        }
        else
        {
            while (tweenTime > 0f)
            {
                tweenTime -= Time.deltaTime;
                foreach (UIPanel panelToFade in fadePanels)
                {
                    // Progress runs backward here (tweenTime/total), so alpha falls from 1 to 0.
                    panelToFade.alpha = Mathf.Lerp(0f, 1f, (tweenTime / totalTweenTime));
                }
                yield return null;
            }

            tweenTime = totalTweenTime;

            foreach (UIPanel panelToFade in fadePanels)
            {
                panelToFade.alpha = 0f;
            }

            if(animationType == PanelAnimationType.Slide)
            {
                while (tweenTime > 0f)
                {
                    tweenTime -= Time.deltaTime;
                    positioner.positionByX = Mathf.Lerp(0.5f, 1.5f, (1 - (tweenTime / totalTweenTime)));
                    yield return null;
                }
            }
            else
            {
                while (tweenTime > 0)
                {
                    tweenTime -= Time.deltaTime;
                    // Closing shrinks the height first and then the width, the reverse of the
                    // opening order.
                    panelAnimation_Sprite.height = Mathf.FloorToInt(Mathf.Lerp(panelAnimation_MinY, panelAnimation_MaxY, (tweenTime / totalTweenTime)));
                    yield return null;
                }

                tweenTime = totalTweenTime;

                panelAnimation_Sprite.height = panelAnimation_MinY;

                while (tweenTime > 0)
                {
                    tweenTime -= Time.deltaTime;
                    panelAnimation_Sprite.width = Mathf.FloorToInt(Mathf.Lerp(panelAnimation_MinX, panelAnimation_MaxX, (tweenTime / totalTweenTime)));

                    foreach (UIPanel panelToFade in fadePanelsFirst)
                    {
                        panelToFade.alpha = Mathf.Lerp(0f, 1f, (tweenTime / totalTweenTime));
                    }
                    yield return null;
                }

                tweenTime = totalTweenTime;

                panelAnimation_Sprite.width = panelAnimation_MinX;

                
            }
            isTweening = false;
        }

        isTweening = false;
    }
}
