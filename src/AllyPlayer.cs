using UnityEngine;

public class AllyPlayer : MonoBehaviour
{
	public bool hasBall;

	public bool playerControlled;
}
