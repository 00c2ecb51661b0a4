/*
 * Spawns balloon prefab instances at random intervals around this object and parents them under
 * it. Update compares the clock with a stored deadline, and SpawnBalloon sets the next deadline
 * before creating the balloon, so one balloon appears for each elapsed interval.
 */
using System;
using UnityEngine;

public class BalloonSpawner : MonoBehaviour
{
    public GameObject balloonPrefab;

    /// <summary>
    /// Starts at zero, so the first frame where Time.time is above zero spawns a balloon.
    /// </summary>
    private float cachedSpawnTime;
    public float minTime = 1.0f;
    public float maxTime = 3.0f;

    // Update is called once per frame
    void Update()
    {
        if (Time.time > cachedSpawnTime)
        {
            SpawnBalloon();
        }
    }

    void SpawnBalloon()
    {
        cachedSpawnTime = Time.time + UnityEngine.Random.Range(minTime, maxTime);
        // Integer Random.Range excludes its maximum, so the x and z offsets run from -7 to 6, and
        // the height matches the spawner's.
        Vector3 spawnLoc = new Vector3(gameObject.transform.position.x - UnityEngine.Random.Range(-7, 7), gameObject.transform.position.y, gameObject.transform.position.z - UnityEngine.Random.Range(-7, 7));
        Quaternion spawnRot = Quaternion.Euler(UnityEngine.Random.Range(-90, 90), UnityEngine.Random.Range(-90, 90), UnityEngine.Random.Range(-90, 90));
        var cachedBalloon = Instantiate(balloonPrefab, spawnLoc, spawnRot) as GameObject;
        cachedBalloon.transform.parent = gameObject.transform;
    }
}
