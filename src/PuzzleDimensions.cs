/// <summary>
/// A serializable puzzle's piece count, width and height.
/// </summary>
[System.Serializable]
public class PuzzleDimensions
{
	public int pieceCount;
	public int puzzleWidth;
	public int puzzleHeight;
}
