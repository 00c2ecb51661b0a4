/*
 * Opens and closes an information panel in three timed stages from one coroutine. First a sprite
 * widens while a camera moves between two marker transforms, then the sprite's height grows, then
 * panels fade in. Closing runs the stages in reverse. SetInfo must come before OpenViewer, because
 * it finds the "ViewerPos" and "CamPos" siblings of the planet that the camera tween reads.
 * isTweening blocks new open or close calls while a sequence runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
public class Solar_Viewer_Backup : MonoBehaviour 
{
	public UIPanel[] fadePanels;
	public UISprite panelAnimation_Sprite;
	public int panelAnimation_MinX, panelAnimation_MaxX, panelAnimation_MinY, panelAnimation_MaxY;

    //Text
    public UIScrollView scrollView;
    public UILabel label_TitleText, label_DescriptionText;

    //Audio
    public AudioSource titleAudio, descriptionAudio;
    
    //Temp
    public GameObject tempButton, vrCam;

    //Places
    private Transform viewerPos, camPos;

    //Angle change button
    public AnimatePanel planetSelectionPanel;

	private bool isTweening;

	private void Awake()
	{
		// Starts fully collapsed: minimum sprite size, transparent panels, tempButton shown.
		panelAnimation_Sprite.width = panelAnimation_MinX;
		panelAnimation_Sprite.height = panelAnimation_MinY;

		foreach (UIPanel panel in fadePanels)
		{
			panel.alpha = 0;
		}

        tempButton.SetActive(true);
	}

    public void SetInfo(string _title, string _description, AudioClip _titleAudio, AudioClip _descriptionAudio, Transform _planet)
    {
        // Transform.Find searches only the direct children of the planet's parent, by exact name.
        viewerPos = _planet.parent.Find("ViewerPos");
        camPos = _planet.parent.Find("CamPos");

        // The scroll position is reset both before and after the text changes.
        scrollView.ResetPosition();
        label_TitleText.text = _title;
        label_DescriptionText.text = _description;

        titleAudio.clip = _titleAudio;
        descriptionAudio.clip = _descriptionAudio;

        scrollView.ResetPosition();
    }

	public void OpenViewer()
	{
        // While the selection panel is still animating, the open request is dropped. Otherwise the
        // panel is closed first. This happens before the isTweening check.
        if (planetSelectionPanel.gameObject.activeSelf)
        {
            if (planetSelectionPanel.isTweening)
                return;

            planetSelectionPanel.ClosePanel();
        }

		if (isTweening)
			return;

		StartCoroutine(TweenViewer(true));
	}

	public void CloseViewer()
	{
		if (isTweening)
			return;

		StartCoroutine(TweenViewer(false));
	}

	IEnumerator TweenViewer(bool _tweenIn)
	{
		isTweening = true;

		// Each stage lasts 0.5 s of frame time, and the stage's progress is 1 - remaining / total.
		float tweenTime = 0.5f;
		float totalTweenTime = tweenTime;

		if (_tweenIn)
		{
            tempButton.SetActive(false);

            while (tweenTime > 0f)
			{
				
				tweenTime -= Time.deltaTime;

				// With 0.2 s left, progress is 0.6, so the width is floor(lerp(min, max, 0.6)). On
				// the last frame the time goes below zero, but Mathf.Lerp clamps t to 1.
				panelAnimation_Sprite.width = Mathf.FloorToInt(Mathf.Lerp(panelAnimation_MinX, panelAnimation_MaxX, 1 - (tweenTime / totalTweenTime)));
                vrCam.transform.localPosition = Vector3.Lerp(camPos.localPosition, viewerPos.localPosition, 1 - (tweenTime / totalTweenTime));

				yield return null;
			}

			// The timer is reset for the next stage, and the sprite and camera are set to exact
			// end values that the frame steps may have missed.
			tweenTime = totalTweenTime;
			panelAnimation_Sprite.width = panelAnimation_MaxX;
            vrCam.transform.localPosition = viewerPos.localPosition;

            while (tweenTime > 0f)
			{
				tweenTime -= Time.deltaTime;

				panelAnimation_Sprite.height = Mathf.FloorToInt(Mathf.Lerp(panelAnimation_MinY, panelAnimation_MaxY, 1 - (tweenTime / totalTweenTime)));
				
				yield return null;
			}

			tweenTime = totalTweenTime;
			panelAnimation_Sprite.height = panelAnimation_MaxY;

            while (tweenTime > 0f)
			{
				tweenTime -= Time.deltaTime;

				foreach (UIPanel panel in fadePanels)
				{
					panel.alpha = Mathf.Lerp(0, 1, 1 - (tweenTime / totalTweenTime));
				}
				
				yield return null;
			}

            // The name plays only after the fade-in ends.
            PlayPlanetName();
        }
		else
		{
            // Audio stops before anything fades.
            titleAudio.Stop();
            descriptionAudio.Stop();

            while (tweenTime > 0f)
			{
				tweenTime -= Time.deltaTime;

				foreach (UIPanel panel in fadePanels)
				{
					// Here t is remaining / total, so alpha runs from 1 to 0.
					panel.alpha = Mathf.Lerp(0, 1, tweenTime / totalTweenTime);
				}
				
				yield return null;
			}

			tweenTime = totalTweenTime;

			foreach (UIPanel panel in fadePanels)
			{
				panel.alpha = 0;
			}

            while (tweenTime > 0f)
			{
				tweenTime -= Time.deltaTime;

				panelAnimation_Sprite.height = Mathf.FloorToInt(Mathf.Lerp(panelAnimation_MinY, panelAnimation_MaxY, tweenTime / totalTweenTime));
				
				yield return null;
			}

			tweenTime = totalTweenTime;
			panelAnimation_Sprite.height = panelAnimation_MinY;

            while (tweenTime > 0f)
			{
				tweenTime -= Time.deltaTime;

				panelAnimation_Sprite.width = Mathf.FloorToInt(Mathf.Lerp(panelAnimation_MinX, panelAnimation_MaxX, tweenTime / totalTweenTime));
                // The camera moves back from the viewer marker to the camera marker as the width
                // shrinks.
                vrCam.transform.localPosition = Vector3.Lerp(camPos.localPosition, viewerPos.localPosition, tweenTime / totalTweenTime);

                yield return null;
			}

			tweenTime = totalTweenTime;
			panelAnimation_Sprite.width = panelAnimation_MinX;

            // The button reappears only when the panel is fully collapsed.
            tempButton.SetActive(true);
        }

		isTweening = false;
	}

    public void PlayPlanetName()
    {
        titleAudio.Stop();
        descriptionAudio.Stop();
        titleAudio.Play();
    }

    public void PlayFunFactAudio()
    {
        titleAudio.Stop();
        descriptionAudio.Stop();
        // The description always restarts from its beginning.
        descriptionAudio.Play();
    }
}
