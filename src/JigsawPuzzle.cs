using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JigsawPuzzle : MonoBehaviour
{
	public Vector2 size = new Vector2(6, 4); //pieces across, pieces down
	public Texture image;

	public GameObject piecesParent; //loose pieces
	public GameObject placedPiecesParent; //pieces in their slots
	public GameObject sampleImage; //the whole picture, shown as a preview

	public float pieceSize = 1f; //world size of one piece
	public float snapDistance = 0.35f; //a piece dropped this near its slot is placed
	public Rect scatterArea = new Rect(-8, -4, 4, 8); //where the loose pieces are laid out

	public bool showLines = true;
	public bool showImage = true;

	[HideInInspector] public List<GameObject> cornerPieces = new List<GameObject>();
	[HideInInspector] public int stats_TotalPieces;
	[HideInInspector] public int stats_MovesUsed;
	[HideInInspector] public int stats_RemainingPieces;
	[HideInInspector] public int stats_PiecesPlaced;

	Dictionary<GameObject, Vector3> slots = new Dictionary<GameObject, Vector3>();
	float startTime;

	public void Restart ()
	{
		foreach (Transform piece in piecesParent.transform)
			Destroy(piece.gameObject);
		foreach (Transform piece in placedPiecesParent.transform)
			Destroy(piece.gameObject);
		slots.Clear();
		cornerPieces.Clear();

		int width = (int)size.x;
		int height = (int)size.y;

		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < width; x++)
			{
				string sides = (y == height - 1 ? "T" : "") + (y == 0 ? "B" : "") + (x == 0 ? "L" : "") + (x == width - 1 ? "R" : "");
				GameObject piece = new GameObject("Piece_" + x + "_" + y + (sides.Length > 0 ? "_" + sides : ""));
				piece.transform.parent = piecesParent.transform;

				UITexture texture = piece.AddComponent<UITexture>();
				texture.mainTexture = image;
				texture.uvRect = new Rect((float)x / width, (float)y / height, 1f / width, 1f / height);

				slots[piece] = SlotPosition(x, y, width, height);
				piece.transform.position = new Vector3(Random.Range(scatterArea.xMin, scatterArea.xMax), Random.Range(scatterArea.yMin, scatterArea.yMax), 0);

				if (sides.Length == 2)
					cornerPieces.Add(piece);
			}
		}

		stats_TotalPieces = stats_RemainingPieces = width * height;
		stats_MovesUsed = 0;
		stats_PiecesPlaced = 0;
		startTime = Time.time;
		showLines = true;
		showImage = true;
	}

	Vector3 SlotPosition (int x, int y, int width, int height)
	{
		return transform.position + new Vector3((x - (width - 1) * 0.5f) * pieceSize, (y - (height - 1) * 0.5f) * pieceSize, 0);
	}

	public Vector3 SlotOf (GameObject piece)
	{
		return slots[piece];
	}

	//a piece let go at a position: every drop is a move; near its slot the piece is placed
	public bool DropPiece (GameObject piece, Vector3 position)
	{
		stats_MovesUsed++;

		if (Vector3.Distance(position, slots[piece]) > snapDistance)
		{
			piece.transform.position = position;
			return false;
		}

		piece.transform.parent = placedPiecesParent.transform;
		piece.transform.position = slots[piece];
		piece.SetActive(true);
		cornerPieces.Remove(piece);
		stats_RemainingPieces--;
		stats_PiecesPlaced++;

		if (stats_RemainingPieces == 0)
			StartCoroutine(EndGame(Time.time - startTime));
		return true;
	}

	//the end is told a frame later, once the puzzle GUI shows the last move
	IEnumerator EndGame (float _time)
	{
		yield return null;
		FindObjectOfType<DigitalPuzzleGUI>().GameEnded(_time, stats_MovesUsed);
	}

	public void ToggleSampleImage (bool _show)
	{
		sampleImage.SetActive(_show);
	}
}
