/*
 * Hides noDollarBill 0.05 seconds after the screen is enabled. Whenever both bills are active,
 * Update starts the delayed hide again, so the two do not stay shown together.
 */
using UnityEngine;
using System.Collections;

public class PauseScreen : MonoBehaviour
{
	public GameObject withDollarBill;
	public GameObject noDollarBill;
	
	void OnEnable ()
	{
		StartCoroutine("DelayBeforeAction");
	}
	
	void OnDisable ()
	{
		StopCoroutine("DelayBeforeAction");
	}
	
	void Update ()
	{
		if (withDollarBill.active && noDollarBill.active)
			StartCoroutine("DelayBeforeAction");		
	}

    System.Collections.IEnumerator DelayBeforeAction()
    {
        yield return new WaitForSeconds(0.05f);
        noDollarBill.SetActiveRecursively(false);

        StopCoroutine("DelayBeforeAction");
    }
}
