/*
 * Lets mouse button 0 drag loose jigsaw pieces. A press grabs the nearest shown piece within
 * grabRadius, and holding moves it while keeping the grab offset. Release hands it to
 * JigsawPuzzle.DropPiece, which counts a move and snaps the piece if it is near its slot.
 */
using UnityEngine;

public class Jigsaw_Mobile : MonoBehaviour
{
	public JigsawPuzzle puzzle;
	public Camera puzzleCamera;
	public float grabRadius = 0.5f; //world distance from a piece's centre that still grabs it

	bool draggingEnabled = true;
	GameObject heldPiece;
	Vector3 grabOffset;

	public void ToggleDragging (bool _enabled)
	{
		draggingEnabled = _enabled;
		// Disabling drops any held piece without calling DropPiece, so no move is counted.
		if (!_enabled)
			heldPiece = null;
	}

	void Update ()
	{
		if (!draggingEnabled)
			return;

		Vector3 pointer = PointerWorldPosition();

		if (Input.GetMouseButtonDown(0))
		{
			heldPiece = PieceAt(pointer);
			if (heldPiece != null)
				grabOffset = heldPiece.transform.position - pointer;
		}
		else if (heldPiece != null && Input.GetMouseButton(0))
		{
			heldPiece.transform.position = pointer + grabOffset;
		}
		else if (heldPiece != null && Input.GetMouseButtonUp(0))
		{
			puzzle.DropPiece(heldPiece, pointer + grabOffset);
			heldPiece = null;
		}
	}

	Vector3 PointerWorldPosition ()
	{
		Vector3 screen = Input.mousePosition;
		// ScreenToWorldPoint needs the board's depth from the camera as z; a camera at z -10 and a
		// board at 0 give 10.
		screen.z = puzzle.transform.position.z - puzzleCamera.transform.position.z; //the board's distance from the camera
		Vector3 world = puzzleCamera.ScreenToWorldPoint(screen);
		world.z = puzzle.transform.position.z;
		return world;
	}

	//the loose, shown piece nearest the pointer within the grab radius
	GameObject PieceAt (Vector3 _point)
	{
		GameObject nearest = null;
		float best = grabRadius;
		foreach (Transform piece in puzzle.piecesParent.transform)
		{
			if (!piece.gameObject.activeSelf)
				continue;
			float distance = Vector3.Distance(piece.position, _point);
			if (distance <= best)
			{
				best = distance;
				nearest = piece.gameObject;
			}
		}
		return nearest;
	}
}
