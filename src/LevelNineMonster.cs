/*
 * Runs one monster target in a basketball level. On start it hides its hoop and finds its
 * level-progress icons by object name, and a MonsterC also starts a timed patrol. While a MonsterC
 * has pals left in monsterPals, it walks legs between random path points each frame; once the list
 * is empty, it shows its hoop and stops. The first hit by a live ball knocks the monster out: it
 * plays the death animation, splats, shows and reports its score, and drops its parent from the
 * pals list of "MonsterD-Special".
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelNineMonster : MonoBehaviour
{
	public enum WhichMonster
	{
		MonsterA,
		MonsterB,
		MonsterC,
		MonsterD
	}
	
	public WhichMonster monsterType;
	public AnimationClip deathClip;
	public GameObject[] pathPoints;
	public GameObject myHoop;
	public List<GameObject> monsterPals = new List<GameObject>();
	public int scoreValue = 300;
	public UILabel myScoreLabel;
	public string monsterIconName = "MonsterModel01";
	public string monsterXIconName = "MonsterSprite X01";
	public GameObject splatPrefab;
	public AudioClip splatSound;
	
	public SkinnedMeshRenderer monsterIcon;
	public UISprite monsterXIcon;
	private AnimationClip lastClip;

	private float pathCache;
	/// <summary>
	/// Seconds per patrol leg; starting at 3, each new leg shifts it by up to 0.3 either way, so it
	/// drifts randomly over time.
	/// </summary>
	private float pathTime = 3f;
	private Transform currentPathTarget;
	private Transform lastPathTarget;

	/// <summary>
	/// Set once by GetHit; from then on Update and collisions do nothing, so a monster scores only
	/// once.
	/// </summary>
	private bool isKnockedOut;
	
	// Use this for initialization
	void Start ()
	{
		pathCache = Time.time;
		
		if(myHoop != null)
			myHoop.SetActiveRecursively(false);
	
		if(monsterType == WhichMonster.MonsterC)
			StartMonsterC();
		
		// track level progress
		monsterIcon = GameObject.Find(monsterIconName).GetComponentInChildren<SkinnedMeshRenderer>();
		monsterXIcon = GameObject.Find(monsterXIconName).GetComponentInChildren<UISprite>();
		
		monsterXIcon.enabled = false;
		monsterIcon.enabled = true;
	}
	
	void StartMonsterC()
	{
		// Halves whatever speed the run state already has.
		GetComponent<Animation>()["run"].speed = GetComponent<Animation>()["run"].speed * 0.5f;
		// The first leg runs from point 2 to point 0, so pathPoints needs at least three entries.
		lastPathTarget = pathPoints[2].transform;
		currentPathTarget = pathPoints[0].transform;
		transform.LookAt(currentPathTarget);
		pathCache = Time.time;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(isKnockedOut)
			return;
		
		if(monsterType == WhichMonster.MonsterC)
			ManageMonsterC();
	}
	
	void ManageMonsterC()
	{
		// dad is on lookout
		if(monsterPals.Count <= 0)
		{
			if(myHoop != null)
				myHoop.SetActiveRecursively(true);
		
			return;
		}
		
		// The lerp below uses (Time.time - pathCache)/pathTime, which reaches 1 as this fires;
		// e.g. 1.5 s into a 3 s leg puts the monster halfway.
		if(Time.time > pathCache + pathTime)
		{
			lastPathTarget = currentPathTarget;
			// set next destination randomly
			currentPathTarget = pathPoints [Random.Range (0, pathPoints.Length)].transform;
			transform.LookAt(currentPathTarget);
			pathCache = Time.time;
			pathTime = pathTime + Random.Range(-0.3f,0.3f);
			
			// start celebrating if we've reached destination
			if(currentPathTarget == lastPathTarget)
			{
				// Picking the same point twice gives a zero-length leg, so the monster celebrates
				// in place instead of running.
				GetComponent<Animation>().clip = GetComponent<Animation>()["celebrating_1"].clip;
				GetComponent<Animation>().Play();
			}
			else
			{
				GetComponent<Animation>().clip = GetComponent<Animation>()["run"].clip;
				GetComponent<Animation>().Play();
			}	
		}
		
		// move Monster C
		transform.position = Vector3.Lerp(lastPathTarget.position, currentPathTarget.position, (Time.time - pathCache)/pathTime);
	}
	
	void OnCollisionEnter(Collision _col)
	{
		if(isKnockedOut)
			return;
		
		Rigidbody objHit = _col.collider.attachedRigidbody;
        // Make sure the object hit has a rigidbody
 
        if (objHit && objHit.CompareTag("Ball"))
        {
			// Balls flagged deadBall never knock the monster out.
			if(objHit.GetComponent<Basketball_Ball>().deadBall)
				return;
			
			GetHit();
        }
	}
	
	void GetHit()
	{
		// success effects
		isKnockedOut = true;
		GetComponent<Animation>().clip = GetComponent<Animation>()["dying"].clip;
		GetComponent<Animation>().Play();
		// The splat spawns two units above the monster and lasts only 0.25 s.
		GameObject splatter = Instantiate(splatPrefab, gameObject.transform.position + (Vector3.up*2), Quaternion.identity) as GameObject;
		Destroy(splatter, 0.25f);
				
		// Appending an empty string turns the int score into label text.
		myScoreLabel.text = scoreValue + string.Empty;
		myScoreLabel.gameObject.transform.parent.gameObject.GetComponent<Animation>().Play();
		NGUITools.PlaySound(splatSound);
		
		Basketball_MainController.instance.MadeShot(gameObject, scoreValue);
		// Removes the parent, not this object, from the pals of the object named
		// "MonsterD-Special", which must exist.
		GameObject.Find("MonsterD-Special").GetComponentInChildren<LevelNineMonster>().RemoveMonster(gameObject.transform.parent.gameObject);
		
		// Hides the mesh at once, while the death animation and score feedback run until the
		// parent is destroyed.
		gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
		
		Destroy(gameObject.transform.parent.gameObject, 3f);
	}
	
	public void RemoveMonster(GameObject go)
	{
		if(monsterPals.Contains(go))
			monsterPals.Remove(go);
	}
	
	public void CrossOutMyIcon()
	{
		// Shows the X icon that Start hid.
		monsterXIcon.enabled = true;
	}
}
