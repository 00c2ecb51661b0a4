using UnityEngine;

/// <summary>
/// No logic: public fields are serialized and set in the Inspector.
/// </summary>
public class Solar_Stats : MonoBehaviour
{
    public string satelliteName;
    public string stats;
    public GameObject planetPrefab, satellitePrefab;
}
