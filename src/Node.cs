/*
 * Links a scene object to its NodeData component.
 */
using UnityEngine;

public class Node : MonoBehaviour
{
    public NodeData myNodeData;
}
