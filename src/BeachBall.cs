/*
 * Keeps a beach ball near the "AllPrincess" object by putting it back at its start position
 * whenever it strays too far. It also adds spin when a "BalloonHit" collider strikes it.
 */
using UnityEngine;

public class BeachBall : MonoBehaviour
{

    public Transform princess;
    public Vector3 startingPos;
    public float resetDistance = 20;

    void Start()
    {
        // The first check runs 5 seconds after Start and then repeats every 5 seconds, so princess
        // and startingPos are already set when it runs.
        InvokeRepeating("CheckDistance", 5.0f, 5.0f);
        princess = GameObject.Find("AllPrincess").transform;
        startingPos = gameObject.transform.position;
    }

    void CheckDistance()
    {
        Debug.LogWarning(Vector3.Distance(princess.position, gameObject.transform.position));
        if (Vector3.Distance(princess.position, gameObject.transform.position) > resetDistance)
        {
            gameObject.transform.position = startingPos;
        }
    }

    void OnCollisionEnter(Collision _col)
    {
        if (_col.collider.name == "BalloonHit")
        {
            // Adds the summed impact force, scaled by 25, straight onto the angular velocity.
            GetComponent<Rigidbody>().angularVelocity = GetComponent<Rigidbody>().angularVelocity + _col.impactForceSum * 25;
        }
    }

}
