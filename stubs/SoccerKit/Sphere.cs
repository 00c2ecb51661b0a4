// Stand-in for the Soccer Kit's ball (Sphere, an asset-store kit not available here): owned by the player who touches it.
using UnityEngine;

public class Sphere : MonoBehaviour
{
    public GameObject owner;

    void OnCollisionEnter(Collision c) { Touched(c.gameObject); }
    void OnTriggerEnter(Collider c) { Touched(c.gameObject); }

    void Touched(GameObject other)
    {
        if (other.GetComponent<Player_Script>() != null) owner = other;
        else InGameState_Script.instance.Goal(other);
    }
}
