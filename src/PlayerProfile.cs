/*
 * Sets or clears the player's name, and adds this object to or removes it from
 * Basketball_MainController's players.
 */
using UnityEngine;

public class PlayerProfile : MonoBehaviour
{
	public string playerName;

	public void SetMyPlayer (string _name)
	{
		playerName = _name;
		Basketball_MainController.instance.AddPlayer(gameObject);
	}

	public void ResetMyPlayer ()
	{
		playerName = string.Empty;
		Basketball_MainController.instance.RemovePlayer(gameObject);
	}
}
