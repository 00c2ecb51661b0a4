/*
 * Scores basketball shots. The first entry by a live Basketball_Ball marks the ball dead and
 * reports points to Basketball_MainController. On Awake, hoops not tagged for levels 2 or 3
 * register themselves and show their icon.
 */
using UnityEngine;

public class PointSensor : MonoBehaviour
{
	public int points = 100;
	public int iconIndex;
	public GameObject MyIcon;

	void Awake ()
	{
		// tutorial hoops wait for their stage
		if(!CompareTag("Level2Hoops") && !CompareTag("Level3Hoops"))
		{
			TutorialHoop();
		}
	}

	public void TutorialHoop ()
	{
		MyIcon = Basketball_MainController.instance.shotSprites[iconIndex].gameObject;
		MyIcon.GetComponent<UISprite>().enabled = true;
		Basketball_MainController.instance.AddHoop(gameObject);
	}

	public void CrossOutMyIcon ()
	{
		Basketball_MainController.instance.shotXSprites[iconIndex].GetComponent<UISprite>().enabled = true;
	}

	void OnTriggerEnter (Collider _col)
	{
		Basketball_Ball ball = _col.GetComponent<Basketball_Ball>();

		if(ball != null && !ball.deadBall)
		{
			ball.deadBall = true;
			Basketball_MainController.instance.MadeShot(gameObject, points);
		}
	}

	void OnCollisionEnter (Collision _col)
	{
		// Collisions take the same path as triggers.
		OnTriggerEnter(_col.collider);
	}
}
