/*
 * Shows one object of cycleObjects at a time, moving to the next every changeTime seconds and
 * wrapping back to the first. At each switch, animationObject cross-fades to the clip with the
 * same index. OnEnable restarts at index 0 and sets every listed clip to loop.
 */
using UnityEngine;

public class Princess_CycleActive : MonoBehaviour {
	public GameObject[] cycleObjects;
	public string[] cycleAnimations;
	public GameObject animationObject;

	public float changeTime=5f;

	private float nextSwitch=0;
	private int cycleIndex=0;

	void OnEnable(){
		nextSwitch = changeTime;
		cycleIndex = 0;

		foreach(GameObject toHide in cycleObjects){
			toHide.SetActiveRecursively(false);
		}

		// cycleObjects needs at least one entry, and cycleAnimations needs as many entries as
		// cycleObjects because both share cycleIndex.
		cycleObjects[0].SetActiveRecursively(true);

		foreach(string anim in cycleAnimations){
			animationObject.GetComponent<Animation>()[anim].wrapMode=WrapMode.Loop;
		}
	}

	// Update is called once per frame
	void Update () {
		nextSwitch-=Time.deltaTime;

		if(nextSwitch<=0){
			// The timer resets to the full changeTime, and any overshoot from the frame is
			// dropped.
			nextSwitch=changeTime;

			cycleObjects[cycleIndex].SetActiveRecursively(false);
			cycleIndex++;

			if(cycleIndex>=cycleObjects.Length){
				cycleIndex=0;
			}
			animationObject.GetComponent<Animation>().CrossFade(cycleAnimations[cycleIndex]);
			cycleObjects[cycleIndex].SetActiveRecursively(true);
		}
	}
}
