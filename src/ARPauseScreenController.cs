/*
 * Runs an AR pause screen. Until puzzle tracking has been seen, enabling it shows instructions and
 * a countdown. StartCountdown runs the timer, then shows a "sending you" screen and sends a
 * configured message to a target object to switch to digital mode. Once tracking has been seen,
 * later enables show the switch button instead of the countdown.
 */
using System.Collections;
using UnityEngine;
using Vuforia;

public class ARPauseScreenController : MonoBehaviour
{
    public GameObject switchToDigitalModeButton;
    public GameObject countdownTimerObject;
    public UISprite sprite_TimerFill;
    public UILabel label_TimerLabel;
    public GameObject screen_SendingYouToDigitalMode;
    public GameObject screen_Instructions;
    public UILabel label_InstructionsSecondsLabel;
    public float arTimeout = 10f;
    /// <summary>
    /// Template text captured in Awake; every "#" in it is replaced with arTimeout whenever the
    /// label is refreshed.
    /// </summary>
    private string instructionLabelStartValue;
    public GameObject switchToDigitalModeMessageTarget;
    public string switchToDigitalModeMessage;
    /// <summary>
    /// Set at the end of Awake, so OnEnable only rewrites the label after the template has been
    /// captured.
    /// </summary>
    private bool init;
	public bool trackerHasBeenFound = false;

    private void Awake()
    {
        instructionLabelStartValue = label_InstructionsSecondsLabel.text;
        SetInstructionLabelText();
        init = true;
    }

    private void Update()
    {
        // Latch: once tracking is seen the flag stays true, and it only takes effect on the next
        // OnEnable.
        if (!trackerHasBeenFound)
        {
            if (PuzzleTrackingController.isTracking)
            {
                trackerHasBeenFound = true;
            }
        }
    }

    private void OnEnable()
    {
        // The latched flag picks the UI: the switch button after tracking was found, otherwise the
        // countdown and instructions.
        switchToDigitalModeButton.SetActive(trackerHasBeenFound);
        countdownTimerObject.SetActive(!trackerHasBeenFound);
        screen_Instructions.SetActive(!trackerHasBeenFound);
        screen_SendingYouToDigitalMode.SetActive(false);
        if (init) SetInstructionLabelText();
	}

	public void StartCountdown()
    {
        screen_Instructions.SetActive(false);
		StartCoroutine("CountingDown");
    }
	
	IEnumerator CountingDown()
    {
		float timer = arTimeout;
        while (timer > 0)
        {
            // Counts down by RealTime.deltaTime each frame. With arTimeout 10 and timer 7.4, the
            // fill is 0.74 and the label reads "7".
            timer -= RealTime.deltaTime;
            float cTime = timer / arTimeout;
            sprite_TimerFill.fillAmount = cTime;
            // "n0" rounds to a whole number, so the label animation plays only when the shown
            // second changes, e.g. from "8" to "7".
            if(label_TimerLabel.text != timer.ToString("n0"))
            {
                label_TimerLabel.GetComponent<Animation>().Play();
                label_TimerLabel.text = timer.ToString("n0");
            }
            yield return null;
        }
        screen_SendingYouToDigitalMode.SetActive(true);
        // Leaves the transition screen visible for two seconds before the switch message is sent.
        yield return new WaitForSeconds(2.0f);
        SwitchToDigitalMode();
    }
    public void SwitchToDigitalMode()
    {
        switchToDigitalModeMessageTarget.SendMessage(switchToDigitalModeMessage);
    }

    void SetInstructionLabelText()
    {
        // With arTimeout 10, every "#" in the template becomes "10".
        label_InstructionsSecondsLabel.text = instructionLabelStartValue.Replace("#", arTimeout.ToString());
    }
}
