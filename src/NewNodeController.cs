using UnityEngine;

public class NewNodeController : MonoBehaviour
{
	public GameObject[] newNodes; //one "new" badge per CodeRedemption.PuzzleType

	public void SetPuzzleTypeNew (CodeRedemption.PuzzleType _puzzleType)
	{
		newNodes[(int)_puzzleType].SetActive(true);
	}
}
