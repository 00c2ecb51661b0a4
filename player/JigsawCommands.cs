// Player commands of build mode: a finger on the screen, fed to the scripts as the mouse over frames.
using System.Globalization;
using UnityEngine;

namespace StandInPlayer
{
    public static class JigsawCommands
    {
        /// `drop PIECE`: drag the piece onto its slot; `drop PIECE DX DY`: drag it DX, DY screen pixels away.
        [Player.Command("drop")]
        static void Drop(string[] a)
        {
            var piece = Player.Find(a[1]);
            var puzzle = piece.GetComponentInParent<JigsawPuzzle>();
            if (puzzle == null || piece.transform.parent != puzzle.piecesParent.transform) throw new Player.PlayerException(a[1] + " is not a loose piece");
            var cam = puzzle.GetComponent<Jigsaw_Mobile>().puzzleCamera;
            var from = cam.WorldToScreenPoint(piece.transform.position);
            var to = a.Length > 3 ? from + new Vector3(Px(a[2]), Px(a[3]), 0) : cam.WorldToScreenPoint(puzzle.SlotOf(piece));
            Finger(from, true);
            Finger(Vector3.Lerp(from, to, 0.5f), true);
            Finger(to, true);
            Finger(to, false);
        }

        static float Px(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        static void Finger(Vector3 at, bool down)
        {
            Input.SetMouse(at, down);
            StandIn.Frame();
        }
    }
}
