/*
 * Moves a friendly bug in a straight line from a random spot on a ring toward the food. It ends
 * the bug when the player hits it with an allowed gesture, and reports that hit to
 * Insects_MainController.
 */
using UnityEngine;

public class AllyController : MonoBehaviour {
	
	public BugState cState = BugState.Walk;
	
	public enum BugState { Idle, Walk, Attacking }
	
	public float idleTime = 0.25f;
	
	public string idleAnimation;
	public string walkAnimation;
	public string attackAnimation;
	public string deadAnimation;
	
	public GameObject healthBar;
	
	public bool paused;
	
	public GameObject spawnBug;
	
	public Animation mAnimation;
	
	public GameObject DeadBug;
	
	Color mColor;
	
	public float currentIdle;
	
	public float Range = 35f;
	
	public bool canSmash, canPinch, canSlice;
	
	bool isDead;
	
	void Awake ()
	{
		mColor = new Color(Random.Range(0, 1), Random.Range(0, 1), Random.Range(0, 1));
	}
	
	void Start ()
	{
		// Starts 15 units up, at a random distance between 80% and 100% of Range from the origin
		// (28 to 35 with the default 35). It then swings round the world origin by a random
		// whole-number angle.
		transform.position = new Vector3(Random.Range(Range  * 0.8f, Range), 15, 0);
		transform.RotateAround(Vector3.zero, Vector3.up, Random.Range(0,360));
		transform.LookAt(GameObject.FindGameObjectWithTag("food").transform.position);
		
		
		mAnimation = GetComponentInChildren<Animation>();
		mAnimation.Play (walkAnimation);
		
		//automatic destroy
		Destroy(gameObject, 20f);
		// Easy mode enables smash and slice; pinch keeps whatever the inspector set.
		if (Insects_MainController.instance.currentDifficulty == Insects_MainController.Difficulty.Easy)
		{
			canSmash = true;
			canSlice = true;
		}
	}
	
	void Update ()
	{
		if (!paused)
		{
			// Moves 6 units per second along its facing; a paused bug stays where it is.
			transform.position += transform.forward * Time.deltaTime * 6;
		}
		else
			return;
	}
	
	public void PauseBug ()
	{
		paused = true;
	}
	public void ResumeBug ()
	{
		// A dead bug stays paused, so it cannot start moving again.
		if (isDead) return;
		paused = false;
	}
	
	void HurtBug ()
	{
		if (isDead) return;
		Insects_MainController.instance.playBugSound();
		Insects_MainController.instance.HitAlly();
		
		// The bug is marked dead before the kill so later hits return early. The object lingers
		// for 1 second so the death animation can play.
		isDead = true;
		Insects_MainController.instance.KillBug(gameObject, true);
		if (DeadBug != null)
			Destroy(Instantiate(DeadBug, transform.position, DeadBug.transform.rotation), 5f);
		Destroy(gameObject, 1f);
		if (mAnimation != null)
			mAnimation.CrossFade (deadAnimation);
	}
	
	void SmashBug ()
	{
		if (!canSmash) return;
		HurtBug();
	}
	
	void SliceBug ()
	{
		if (!canSlice) return;
		HurtBug();
	}
	
	void PinchBug ()
	{
		if (!canPinch) return;
		HurtBug();
	}
}
