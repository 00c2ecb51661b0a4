/*
 * Holds three star score thresholds and loads this level's stored high score.
 */
using UnityEngine;

public class LevelStats : MonoBehaviour
{	
	public int star1ScoreThreshold = 2500;
	public int star2ScoreThreshold = 7500;
	public int star3ScoreThreshold = 15000;
	
	public int oldHighScore = 1500;
	
	// Use this for initialization
	void Start ()
	{
		// Each object's name gives it its own key.
		oldHighScore = PlayerPrefs.GetInt(gameObject.name + "HighScore", 25000);
	}
}
