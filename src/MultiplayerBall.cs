using UnityEngine;

public class MultiplayerBall : MonoBehaviour
{
	//! Whether the ball has scored or been blocked, so it can't score or take powerups any more
	public bool isDead = false;
	//! Whether the ball freezes the goalie when it hits him
	public bool isIceball = false;
	//! How long a kicked ball stays in play
	public float lifeTime = 1f;
	//! The flaming ball particles
	public GameObject fireParticles;
	//! The icy ball particles
	public GameObject iceParticles;
	
	private bool kicked = false;
	
	void Start ()
	{
		fireParticles.SetActive(false);
		iceParticles.SetActive(false);
	}
	
	void Update ()
	{
		// Once kicked the ball flies on and is cleared away after a while
		if (!kicked && GetComponent<Rigidbody>().velocity != Vector3.zero)
		{
			kicked = true;
			Destroy(gameObject, lifeTime);
		}
	}
	
	public void MakeFireball()
	{
		fireParticles.SetActive(true);
	}
	
	public void MakeIceball()
	{
		isIceball = true;
		iceParticles.SetActive(true);
	}
	
	void OnTriggerEnter(Collider _col)
	{
		if (_col.tag=="Goal" && !isDead)
		{
			isDead = true;
			MultiplayerController.instance.AddPoint();
		}
	}
	
	void OnCollisionEnter(Collision _col)
	{
		if (_col.collider.tag=="Goalie" && !isDead)
		{
			isDead = true;
			if (isIceball)
				_col.gameObject.SendMessage("SlowDown");
		}
	}
}
