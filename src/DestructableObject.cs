/*
 * Keeps this object kinematic and without gravity, and hides the linked object, until a collider
 * tagged "Ball" hits it. Then it hands the object to physics, plays the optional sound and shows
 * the linked object.
 */
using UnityEngine;

public class DestructableObject : MonoBehaviour
{
	public GameObject SetThisActiveOnDestroy;
	public AudioClip SoundToPlayOnDestroy;

	void Start () {
		if(SetThisActiveOnDestroy != null)
		{
			SetThisActiveOnDestroy.SetActiveRecursively(false);
		}
		if(GetComponent<Rigidbody>() != null)
		{
			GetComponent<Rigidbody>().useGravity = false;
			GetComponent<Rigidbody>().isKinematic = true;
		}
	}

	/// <summary>
	/// Nothing turns this off, so every later ball hit plays the sound again.
	/// </summary>
	void OnCollisionEnter (Collision _col)
	{
		if(_col.collider.CompareTag("Ball"))
		{
			if(GetComponent<Rigidbody>() != null)
			{
				GetComponent<Rigidbody>().useGravity = true;
				GetComponent<Rigidbody>().isKinematic = false;
			}
			if(SoundToPlayOnDestroy != null)
			{
				NGUITools.PlaySound(SoundToPlayOnDestroy);
			}
			if(SetThisActiveOnDestroy != null)
			{
				SetThisActiveOnDestroy.SetActiveRecursively(true);
			}
		}
	}
}
