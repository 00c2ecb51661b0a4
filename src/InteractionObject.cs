/*
 * Makes an object a one-time trigger for a hidden hoop. At Start the hoop is shrunk to 0.01 scale
 * and the linked object is hidden. The first ball contact, whether a collision or a trigger, plays
 * the optional animation and sound, releases any rigidbody, hides the arrow, shows the linked
 * object and then turns off this collider. After hoopEnterTimer seconds, TriggerHoopEnter plays
 * the default animations of the hoop and of otherObjectAnimation.
 */
using UnityEngine;
using System.Collections;

public class InteractionObject : MonoBehaviour
{	
	public string animationToPlay;
	public AudioClip soundToPlay;
	public GameObject myHoop, otherObjectAnimation, myArrow, setObjectActive;
	public float hoopEnterTimer;

	void Start ()
	{
		if(myHoop != null)
		{
			myHoop.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		}

		if(setObjectActive != null)
		{
			setObjectActive.SetActiveRecursively(false);
		}
	}

	void OnCollisionEnter (Collision _col)
	{
		// Contacts are ignored while the named animation is still playing. When animationToPlay is
		// empty, this check is skipped and no Animation component is needed.
		if(animationToPlay != string.Empty && GetComponent<Animation>().isPlaying)
			return;
		
		if(_col.collider.gameObject.CompareTag("Ball"))
		{
			if(animationToPlay != string.Empty)
			{
				GetComponent<Animation>().Play(animationToPlay);
			}
			if(soundToPlay != null)
			{
				NGUITools.PlaySound(soundToPlay);
			}
			if(gameObject.GetComponent<Rigidbody>() != null)
			{
				GetComponent<Rigidbody>().useGravity = true;
				GetComponent<Rigidbody>().isKinematic = false;
			}
			if(myArrow != null)
			{
				myArrow.SetActiveRecursively(false);
			}
			if(setObjectActive != null)
			{
				setObjectActive.SetActiveRecursively(true);
			}

			// Once the collider is off, neither handler fires again, so the coroutine starts only
			// once.
			gameObject.GetComponent<Collider>().enabled = false;

			StartCoroutine("TriggerHoopEnter");
		}
	}

	/// <summary>
	/// Same steps as OnCollisionEnter, for when this collider is set up as a trigger.
	/// </summary>
	void OnTriggerEnter (Collider _col)
	{
		if(animationToPlay != string.Empty && GetComponent<Animation>().isPlaying)
			return;
		
		if(_col.gameObject.CompareTag("Ball"))
		{
			if(animationToPlay != string.Empty)
			{
				GetComponent<Animation>().Play(animationToPlay);
			}
			if(soundToPlay != null)
			{
				NGUITools.PlaySound(soundToPlay);
			}
			if(gameObject.GetComponent<Rigidbody>() != null)
			{
				GetComponent<Rigidbody>().useGravity = true;
				GetComponent<Rigidbody>().isKinematic = false;
			}
			if(myArrow != null)
			{
				myArrow.SetActiveRecursively(false);
			}
			if(setObjectActive != null)
			{
				setObjectActive.SetActiveRecursively(true);
			}

			gameObject.GetComponent<Collider>().enabled = false;
			
			StartCoroutine("TriggerHoopEnter");
		}
	}

	IEnumerator TriggerHoopEnter ()
	{
		yield return new WaitForSeconds(hoopEnterTimer);
		if(myHoop != null)
			myHoop.GetComponent<Animation>().Play();

		if(otherObjectAnimation != null)
		{
			otherObjectAnimation.GetComponent<Animation>().Play();
		}

		StopCoroutine("TriggerHoopEnter");
	}
}
