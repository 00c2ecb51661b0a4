/*
 * Holds a puzzle's index, ID and whether it is free.
 */
using UnityEngine;

public class PuzzleStats : MonoBehaviour
{
	public int puzzleIndex;
	public string puzzleID;
	public bool freePuzzle;
}
