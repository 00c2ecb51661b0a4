/*
 * Shows one GameObject of cycleObjects at a time, moving to the next every changeTime seconds and
 * wrapping to the first after the last.
 */
using UnityEngine;

public class CycleActive : MonoBehaviour
{
    public float changeTime = 5;
    public GameObject [] cycleObjects;
    float nextSwitch;
    int cycleIndex;

    void OnEnable()
    {
        nextSwitch = this.changeTime;
        cycleIndex = 0;
        foreach (GameObject obj in this.cycleObjects)
        {
            obj.SetActive(false);
        }
        // The array needs at least one element; an empty array throws here.
        cycleObjects[0].SetActive(true);
    }

    void Update()
    {
        nextSwitch -= Time.deltaTime;
        if (nextSwitch <= 0)
        {
            // Any overshoot past zero is dropped, and the timer restarts at the full changeTime.
            nextSwitch = changeTime;
            cycleObjects[cycleIndex].SetActive(false);
            cycleIndex += 1;
            if(cycleIndex >= cycleObjects.Length)
            {
                cycleIndex = 0;
            }
            cycleObjects[cycleIndex].SetActive(true);
        }
    }

}
