/*
 * Drives an enemy, boss or ally insect. Enemies wander toward the origin in walk and idle steps,
 * bosses roam anywhere within Range and spawn babies, and allies walk straight at the food. Update
 * alternates between Walk, which moves the bug until it reaches the destination, and Idle, which
 * waits idleTime before SetDestination picks the next point. Hits go through HurtBug, which
 * reports to Insects_MainController and either drains a boss's life or kills the bug. Touching the
 * food switches an enemy to Attacking and removes it.
 */
using UnityEngine;
using UnityEngine.AI;

public class BugController : MonoBehaviour
{
	public BugState cState = BugState.Walk;

	public enum BugState { Idle, Walk, Attacking }

	public int life = 50;
	
	public float idleTime = 0.25f;

	public string idleAnimation;
	public string walkAnimation;
	public string attackAnimation;
	public string deadAnimation;

	public GameObject healthBar;

	public GameObject spawnBug;
	
	public Animation mAnimation;

	public GameObject DeadBug;

	Color mColor;

	public float currentIdle;

	public float Range = 35f;
	
	public bool isBoss;
	
	public bool isAlly;

	int maxHealth;

	private Vector3 destination = Vector3.zero;

	public bool canSmash, canPinch, canSlice;
	
	bool isDead;

	void Awake ()
	{
		mColor = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
	}

	void Start ()
	{
		// Allies skip the life, boss and difficulty setup below and start 15 units up.
		if (isAlly)
		{
			transform.position = new Vector3(Random.Range(Range  * 0.8f, Range), 15, 0);
			transform.RotateAround(Vector3.zero, Vector3.up, Random.Range(0,360));
			transform.LookAt(GameObject.FindGameObjectWithTag("food").transform.position);
			
			
			mAnimation = GetComponentInChildren<Animation>();
			mAnimation.Play (walkAnimation);
			
			//automatic destroy
			Destroy(gameObject, 20f);
			return;
		}
		
		// Enemies start at ground level, 80% to 100% of Range from the origin, at a random angle.
		transform.position = new Vector3(Random.Range(Range  * 0.8f, Range), 0, 0);
		transform.RotateAround(Vector3.zero, Vector3.up, Random.Range(0,360));

		mAnimation = GetComponentInChildren<Animation>();
		// maxHealth keeps the starting life as the denominator for the health bar.
		maxHealth = life;
		if (isBoss)
		{
			// The first baby spawns after 5 seconds, then one every 2 seconds while the boss
			// exists.
			InvokeRepeating("SpawnBaby", 5f, 2f);
			Insects_MainController.instance.SetMusic(true);
		}
		if (Insects_MainController.instance.currentDifficulty == Insects_MainController.Difficulty.Easy)
		{
			canSmash = true;
			canSlice = true;
		}
	}

	void SpawnBaby()
	{
		GameObject baby = Instantiate(spawnBug);
		Insects_MainController.instance.knownBugs.Add(baby);
		NavMeshAgent nav = baby.GetComponent<NavMeshAgent>();
		if (nav != null)
		{
			nav.destination = transform.position;
			// The agent is turned off while the transform moves, so it takes the boss's position
			// as its new start when re-enabled.
			nav.enabled = false;
			baby.transform.position = transform.position;
			nav.enabled = true;
		}
		
	}

	void Update ()
	{
		if (cState == BugState.Walk && !isDead)
		{
			transform.position += transform.forward * Time.deltaTime * 6;

			// A squared distance of 2 or less means within about 1.41 units; without this
			// tolerance, a 6-unit-per-second step could pass the point.
			if (Vector3.SqrMagnitude(transform.position - destination) <= 2)
			{
				ReachDestination();
			}
		}
		if (cState == BugState.Idle)
		{
			currentIdle += Time.deltaTime;
			if (currentIdle >= idleTime)
			{
				SetDestination();
			}
		}
	}

	public void PauseBug ()
	{
		mAnimation.CrossFade(idleAnimation);
	}
	public void ResumeBug ()
	{
		if (isDead) return;
		SetDestination();
	}

	void HurtBug ()
	{
		if (isDead) return;
		Insects_MainController.instance.playBugSound();
		if (isAlly)
		{
			Insects_MainController.instance.HitAlly();
		}
		if (isBoss)
		{
			life --;
			if (healthBar != null)
				healthBar.transform.localScale = new Vector3(1, 1 * ((float)life / maxHealth), 1);
			// A boss dies only when life reaches 0. Earlier hits return right after the bar is
			// updated.
			if (life <= 0)
			{
				Insects_MainController.instance.AdvanceFruitLevel();
				Insects_MainController.instance.playBossBugSound();
				Insects_MainController.instance.SetMusic(false);
			}
			else
				return;
		}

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


	#region Wander
	Vector3 GetRange()
	{
		//special case spawns for boss
		if (isBoss)
		{
			// A boss target lies anywhere from 0 to Range away from the origin, in a random
			// direction.
			Vector3 posi = Vector3.forward * Random.Range(0, Range);
			
			Quaternion rotation = Quaternion.AngleAxis(Random.Range(0, 360), Vector3.up);
			
			posi = rotation * posi;
			
			return posi;	
		}
		
		float randomx = 0f;
		float randomz = 0f;
		
		// Each axis picks a value between the current coordinate and half of it, so x = -10 gives
		// [-10, -5]. This makes the bug drift toward the origin.
		randomx = Random.Range(Mathf.Min(transform.position.x, transform.position.x/2f), Mathf.Max(transform.position.x, transform.position.x/2f));
		
		randomz = Random.Range(Mathf.Min(transform.position.z, transform.position.z/2f), Mathf.Max(transform.position.z, transform.position.z/2f));
		
		return new Vector3(randomx, 0, randomz);
		
	}

	void SetDestination()
	{
		if (isDead) return;
		destination = GetRange();
		transform.LookAt(destination, Vector3.up);
		Debug.DrawLine(transform.position, destination, mColor, 10f);
		cState = BugState.Walk;
		if (mAnimation != null)
			mAnimation.CrossFade (walkAnimation);
	}

	void ReachDestination()
	{
		mAnimation.CrossFade (idleAnimation);
		currentIdle = 0;
		cState = BugState.Idle;
	}

	void OnTriggerEnter (Collider c)
	{
		if (isBoss || isAlly)
			return;

		if (c.name == "FoodObject")
		{
			// Attacking stops Update's movement, since the bug moves only in Walk.
			cState = BugState.Attacking;

			foreach (Renderer r in GetComponentsInChildren<Renderer>())
			{
				// The red tint is applied to each child renderer's material.
				r.material.color = Color.red;
			}

			AttackFood();

			transform.LookAt(c.transform);
		}
	}

	void AttackFood()
	{
		Insects_MainController.instance.AttackFood();

		// KillBug is passed false here, while the hit path passes true.
		Insects_MainController.instance.KillBug(gameObject, false);
		if (mAnimation != null)
			mAnimation.Play (attackAnimation);
		iTween.MoveTo(gameObject, iTween.Hash("time", 3, "position", Vector3.zero));
		Destroy (gameObject, 1f);
	}

	#endregion
}
