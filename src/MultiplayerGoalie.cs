using UnityEngine;
using System.Collections;

/// <summary>
/// Patrols along z between randomised ends near leftPoint and rightPoint, and can be sent toward an
/// incoming ball.
/// </summary>
public class MultiplayerGoalie : MonoBehaviour
{
	private float lastSwapTime = 0; // Timestamp on last moving left or right
	private float initialMoveSpeed; // Backup for the modified moveSpeed
	
	public bool runningBack = false; // If the goalie is running right, else left
	
	/// <summary>
	/// Used as a speed only in Start; after that, moveSpeed holds the seconds one sweep takes.
	/// </summary>
	public float moveSpeed = 5f; // How long it should take for the goalie to travel
	public float animationSpeed = 5f;
	public bool isFrozen = false; // Whether or not the goalie has been powered down
	
	public Transform leftPoint; // Where the goalie goes when running "left" or less z pos
	public Transform rightPoint;
	public Transform leftDestination; // The current destination as transform values
	public Transform rightDestination;
	
	public GameObject frozenParticles; // Particles shown while frozen
	public AudioClip ballHitSound;
	
	void Start ()
	{
		frozenParticles.SetActiveRecursively(false);
		initialMoveSpeed = moveSpeed;
		lastSwapTime = Time.time;
		runningBack = !runningBack;
		
		// x comes from the point, y is 0, and z is random between 0 and the point's z.
		leftDestination.position = new Vector3(leftPoint.position.x, 0, Random.Range(0, leftPoint.position.z));
		rightDestination.position = new Vector3(rightPoint.position.x, 0, Random.Range(0, rightPoint.position.z));
		
		// Distance over speed gives the sweep duration: 20 units at 5 gives 4 s.
		moveSpeed = Vector3.Distance(leftDestination.position, rightDestination.position)/initialMoveSpeed;
	}
	
	void Update ()
	{	
		// Frozen?
		if (isFrozen)
		{
			// When frozen the lerp factor is quartered, but the swap below still fires at the
			// unscaled time. A frozen goalie therefore covers a quarter of the path before
			// turning.
			if (runningBack)
				transform.position = Vector3.Lerp(leftDestination.position, rightDestination.position, (Time.time-lastSwapTime)/moveSpeed*.25f);
			else
				transform.position = Vector3.Lerp(rightDestination.position, leftDestination.position, (Time.time-lastSwapTime)/moveSpeed*.25f);
		}
		else
		{
			if (runningBack)
				transform.position = Vector3.Lerp(leftDestination.position, rightDestination.position, (Time.time-lastSwapTime)/moveSpeed);
			else
				transform.position = Vector3.Lerp(rightDestination.position, leftDestination.position, (Time.time-lastSwapTime)/moveSpeed);
		}
		
		// After N seconds, reset positions, set new timestamp
		if ((Time.time-lastSwapTime)/moveSpeed >= 1)
		{
			lastSwapTime = Time.time;
			runningBack = !runningBack;
			
			if (!runningBack)
			{
				leftDestination.position = new Vector3(leftPoint.position.x, 0, Random.Range(0, leftPoint.position.z));	
				rightDestination.position = transform.position;
			}
			
			if (runningBack)
			{
				rightDestination.position = new Vector3(rightPoint.position.x, 0, Random.Range(0, rightPoint.position.z));
				leftDestination.position = transform.position;
			}
			
			moveSpeed = Vector3.Distance(leftDestination.position, rightDestination.position)/initialMoveSpeed;
		
			// One clip is played forward or in reverse to match the direction, and more slowly
			// when frozen.
			if (runningBack)
				GetComponent<Animation>()["portero_guardia_izquierda"].speed = 1.5f;
			else
				GetComponent<Animation>()["portero_guardia_izquierda"].speed = -1.5f;
			
			if (isFrozen)
			{
				if (runningBack)
					GetComponent<Animation>()["portero_guardia_izquierda"].speed = .25f;
				else
					GetComponent<Animation>()["portero_guardia_izquierda"].speed = -.25f;
			}
		}
	}
	
	//! Calculate the destination to run to based on position of ball
	public void BallIncoming(Vector3 _pos)
	{
		_pos.y = 0;
		
		// Heads toward the ball's z; resetting lastSwapTime restarts the sweep from the current
		// position.
		if (_pos.z < transform.position.z)
			runningBack = false;
		else if (_pos.z >= transform.position.z)
			runningBack = true;
		
		lastSwapTime = Time.time;
		
		if (!runningBack)
		{
			leftDestination.position = _pos;	
			rightDestination.position = transform.position;
		}
		
		if (runningBack)
		{
			rightDestination.position = _pos;
			leftDestination.position = transform.position;
		}
		
		moveSpeed = Vector3.Distance(leftDestination.position, rightDestination.position)/initialMoveSpeed;
	
		if (runningBack)
			GetComponent<Animation>()["portero_guardia_izquierda"].speed = 1.5f;
		else
			GetComponent<Animation>()["portero_guardia_izquierda"].speed = -1.5f;
	}
	
	//! Block the ball and manage SF
	void OnCollisionEnter(Collision _col)
	{
		if (_col.collider.tag=="Ball")
		{
			// Sends the ball back along its own negative forward axis with an impulse of 3.
			_col.rigidbody.AddForce(_col.collider.transform.forward*-3f, ForceMode.Impulse);
			NGUITools.PlaySound(ballHitSound);
		}
	}
	
	void SlowDown()
	{
		// Restarting resets the 5 s freeze instead of stacking it.
		if (isFrozen)
		{
			StopCoroutine("FrozenGoalie");
		}
		StartCoroutine("FrozenGoalie");
	}
	
	IEnumerator FrozenGoalie()
	{
		isFrozen = true;
		// Change goalie color to indicate his frozen status
		gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color = Color.cyan;
		frozenParticles.SetActiveRecursively(true);
		
		yield return new WaitForSeconds(5);
		
		frozenParticles.SetActiveRecursively(false);
		// Change goalie color to indicate his normal status
		gameObject.GetComponentInChildren<SkinnedMeshRenderer>().material.color = Color.white;
		isFrozen = false;
		
		StopCoroutine("FrozenGoalie");
	}
}
