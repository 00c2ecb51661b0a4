/*
 * Keeps the most recently awoken instance in i and finds PuzzleStatsNode entries by index, puzzle
 * type or internal name. Each lookup returns the first match, or null.
 */
using UnityEngine;

public class PuzzleStatsController : MonoBehaviour
{
	public static PuzzleStatsController i;

	public PuzzleStatsNode[] puzzleStatsNodes;

	void Awake ()
	{
		// Lookups through i fail until Awake has run.
		i = this;
	}

	public PuzzleStatsNode GetStatsByIndex (int _puzzleIndex)
	{
		foreach (PuzzleStatsNode _node in puzzleStatsNodes)
		{
			if (_node.puzzleIndex == _puzzleIndex)
				return _node;
		}
		return null;
	}

	public PuzzleStatsNode GetStatsByPuzzleType (CodeRedemption.PuzzleType _puzzleType)
	{
		foreach (PuzzleStatsNode _node in puzzleStatsNodes)
		{
			if (_node.puzzleType == _puzzleType)
				return _node;
		}
		return null;
	}

	public PuzzleStatsNode GetStatsByID (string _puzzleID)
	{
		foreach (PuzzleStatsNode _node in puzzleStatsNodes)
		{
			if (_node.puzzleInternalName == _puzzleID)
				return _node;
		}
		return null;
	}
}
