/*
 * Holds a node's fun fact key and text, object name and index.
 */
using UnityEngine;

public class NodeData : MonoBehaviour
{
    public string funFactKey;
    public string funFact;
    public string objectName;
    public int objectIndex;
}
