/*
 * Drives the jigsaw screens through scripted Scene steps and checks what they leave behind: how
 * the image is cut, moves and placement, the timer, the hint toggles, the win sequence and what
 * survives a restart. SetUp walks from the main menu to a puzzle's set-up screen, Launch sets the
 * slider and starts the puzzle, and Solve plays one 6-piece game to its end, so most tests build
 * on that shared path. Puzzle and Loose look up the live puzzle each time they are read, so they
 * still work after a restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class JigsawTests
    {
        /// <summary>
        /// Passing in an existing scene lets a test return to the set-up screen after Restart with
        /// the same saved state; with no scene, a fresh one is started.
        /// </summary>
        static Scene SetUp(Scene s = null, string puzzle = "Insects") { return (s ?? new Scene()).Do("tap BuildButton", "tap " + puzzle, "tap " + puzzle + "Puzzle"); }

        /// The free puzzle launched with the slider at the given step.
        static Scene Launch(string step) { return SetUp().Do("slide PieceCountSlider " + step, "tap LaunchButton", "frames 2"); }

        static JigsawPuzzle Puzzle { get { return Object.FindObjectOfType<JigsawPuzzle>(); } }
        /// <summary>
        /// Names of the pieces still under piecesParent, that is, not yet placed; ToArray takes a
        /// snapshot, so callers can loop over it while pieces are moved away.
        /// </summary>
        static string[] Loose { get { return Puzzle.piecesParent.transform.Cast<Transform>().Select(t => t.name).ToArray(); } }

        [Fact]
        public void TheFreePuzzleOpensItsSetUpAndThePieceCountIsRemembered()
        {
            var s = SetUp();
            Assert.Equal("Insects", Scene.Text("SetUpPuzzle/PuzzleName"));
            // The count starts at 36; the slider's end points 0 and 1 give 6 and 150, and the last
            // value chosen is read back after Restart.
            Assert.Equal("Pieces: 36", Scene.Text("SetUpPuzzle/PieceCount"));
            s.Do("tap FullscreenButton");
            Assert.True(Scene.Active("Fullscreen/Preview"));
            s.Do("tap Fullscreen/CloseButton");
            Assert.False(Scene.Active("Fullscreen"));
            s.Do("slide PieceCountSlider 1");
            Assert.Equal("Pieces: 150", Scene.Text("SetUpPuzzle/PieceCount"));
            s.Do("slide PieceCountSlider 0");
            Assert.Equal("Pieces: 6", Scene.Text("SetUpPuzzle/PieceCount"));
            SetUp(s.Restart());
            Assert.Equal("Pieces: 6", Scene.Text("SetUpPuzzle/PieceCount"));
        }

        [Fact]
        public void ALockedPuzzleOpensTheUnlockScreen()
        {
            new Scene().Do("tap BuildButton", "tap Basketball", "tap BasketballPuzzle");
            Assert.True(Scene.Active("CodeRedemptionAndIAP"));
            Assert.False(Scene.Active("SetUpPuzzle"));
        }

        [Fact]
        public void RestartCutsTheImageIntoNamedEdgeCornerAndInteriorPieces()
        {
            // At step 0.17 the image is cut into a 4 by 3 grid of 12 pieces named
            // Piece_column_row; border pieces carry T, B, L or R and corners carry two letters, so
            // Piece_1_1 and Piece_2_1 are the only interior pieces.
            Launch("0.17");
            Assert.Equal(12, Loose.Length);
            Assert.Equal(4, Puzzle.cornerPieces.Count);
            Assert.Equal(new[] { "Piece_1_1", "Piece_2_1" }, Loose.Where(n => !"TBLR".Any(n.Contains)));
            Assert.Contains("Piece_0_0_BL", Loose);
            Assert.Contains("Piece_3_2_TR", Loose);
        }

        [Fact]
        public void EveryDropIsAMoveAndADropOnTheSlotPlacesThePiece()
        {
            // A drop 100 units off the slot still counts as a move but leaves the piece loose; a
            // drop with no offset places it under placedPiecesParent.
            var s = Launch("0.17").Do("drop Piece_1_1 100 0");
            Assert.Contains("Piece_1_1", Loose);
            Assert.Equal(new[] { "1", "12", "0", "0%" }, Stats());
            s.Do("drop Piece_1_1");
            Assert.DoesNotContain("Piece_1_1", Loose);
            Assert.Equal(Puzzle.placedPiecesParent.transform, Scene.Find("Piece_1_1").transform.parent);
            // One of 12 pieces placed is about 8.3%, shown as 8%.
            Assert.Equal(new[] { "2", "11", "1", "8%" }, Stats());
        }

        /// <summary>
        /// Reads the four counters in the fixed order that the expected arrays use: moves,
        /// remaining, placed, completed.
        /// </summary>
        static string[] Stats() { return new[] { "Moves", "Remaining", "Placed", "Completed" }.Select(l => Scene.Text("GUI/" + l)).ToArray(); }

        [Fact]
        public void TheTimerCountsMinutesAndSecondsAndStopsWhilePaused()
        {
            // 65 seconds show as minutes and zero-padded seconds, 1:05; the 10 seconds spent
            // paused add nothing, so 2 more seconds after resuming give 1:07.
            var s = Launch("0").Do("wait 65");
            Assert.Equal("1:05", Scene.Text("GUI/Timer"));
            s.Do("tap PauseButton", "wait 10");
            Assert.Equal("1:05", Scene.Text("GUI/Timer"));
            s.Do("tap ResumeButton", "wait 2");
            Assert.Equal("1:07", Scene.Text("GUI/Timer"));
        }

        [Fact]
        public void EdgesShowOnlyEdgePiecesUntilTheCornersArePlaced()
        {
            // Edges mode hides the interior pieces; placing all four corners ends the mode and
            // shows them again.
            var s = Launch("0.17").Do("tap EdgesButton");
            Assert.True(Scene.Active("EdgesOn"));
            Assert.False(Scene.Active("Piece_1_1"));
            Assert.True(Scene.Active("Piece_1_0_B"));
            s.Do("drop Piece_0_0_BL", "drop Piece_3_0_BR", "drop Piece_0_2_TL", "drop Piece_3_2_TR");
            Assert.False(Scene.Active("EdgesOn"));
            Assert.True(Scene.Active("Piece_1_1"));
        }

        [Fact]
        public void PreviewAndBackgroundToggleAndTheBackgroundIsSaved()
        {
            var s = Launch("0");
            Assert.True(Puzzle.sampleImage.activeSelf);
            s.Do("tap PreviewButton");
            Assert.False(Puzzle.sampleImage.activeSelf);
            Assert.False(Scene.Active("PreviewOn"));
            // The button's image is read before the tap because it shows the background the tap
            // applies; that choice is stored as backgroundInt and applied again after a restart
            // and relaunch.
            var before = Scene.Find("BackgroundButton/Image").GetComponent<UITexture>().mainTexture.name;
            s.Do("tap BackgroundButton");
            Assert.Equal(1, PlayerPrefs.GetInt("backgroundInt"));
            Assert.Equal(before, Object.FindObjectOfType<DigitalPuzzleGUI>().bgTexture.material.mainTexture.name);
            SetUp(s.Restart()).Do("tap LaunchButton");
            Assert.Equal(before, Object.FindObjectOfType<DigitalPuzzleGUI>().bgTexture.material.mainTexture.name);
        }

        [Fact]
        public void RestartDealsAFreshPuzzleAndQuitReturnsToTheList()
        {
            // Restart from the pause menu closes the menu and deals all 6 pieces again, with every
            // counter back to zero even though a move was made.
            var s = Launch("0").Do("drop Piece_0_0_BL", "tap PauseButton", "tap RestartButton");
            Assert.False(Scene.Active("PauseMenu"));
            Assert.Equal(6, Loose.Length);
            Assert.Equal(new[] { "0", "6", "0", "0%" }, Stats());
            s.Do("tap PauseButton", "tap QuitButton");
            Assert.True(Scene.Active("SelectBuildPuzzle"));
            Assert.False(Scene.Active("JigsawPuzzle"));
        }

        static Scene Solve()
        {
            // One drop is made deliberately off its slot, then each of the 6 pieces is dropped on
            // its slot, so a solved game ends with 7 moves.
            var s = Launch("0").Do("drop Piece_0_0_BL 150 0");
            // Loose is read once before the loop, so placing pieces does not change the collection
            // being iterated.
            foreach (var piece in Loose) s.Do("drop " + piece);
            return s;
        }

        [Fact]
        public void PlacingTheLastPieceShowsTimeMovesAndTheFunFactFromTheData()
        {
            var s = Solve().Do("wait 5");
            var gui = Object.FindObjectOfType<DigitalPuzzleGUI>();
            Assert.Equal("7", gui.win_movesLabel.text);
            // The win time is only checked to be under ten seconds: 0:0 followed by a single
            // digit.
            Assert.Matches(@"^0:0\d$", gui.win_timeLabel.text);
            Assert.False(Scene.Active("PuzzleGUI/GUI"));
            // The Insects puzzle's win shows the Ladybug entry, with a fact that mentions
            // ladybugs.
            Assert.Equal("Ladybug", Scene.Text("FunFact/Info/Title"));
            Assert.Contains("ladybug", Scene.Text("FunFact/Info/FunFact"));
        }

        /// A puzzle owned as a purchase leaves it, solved at 6 pieces (its fun facts downloaded first when they are in its bundle).
        static void SolveOwned(int index, string puzzle)
        {
            var s = new Scene();
            // The product is unlocked before the set-up screen opens, so tapping the puzzle leads
            // to its set-up rather than to the unlock screen.
            ContentManager.i.UnlockProduct(index);
            SetUp(s, puzzle).Do("slide PieceCountSlider 0", "tap LaunchButton", "wait 1");
            foreach (var piece in Loose) s.Do("drop " + piece);
            s.Do("wait 5");
        }

        [Fact]
        public void AnOwnedBundlePuzzleWinsWithTheFunFactOfItsBundle()
        {
            SolveOwned(3, "Construction");
            Assert.Equal("Bulldozer", Scene.Text("FunFact/Info/Title"));
            Assert.Equal("A bulldozer pushes earth with its blade.", Scene.Text("FunFact/Info/FunFact"));
        }

        [Fact]
        public void AnOwnedResourcesPuzzleWinsWithItsPremiumFunFactFromItsTexts()
        {
            SolveOwned(4, "Princess");
            Assert.Equal("Crown", Scene.Text("FunFact/Info/Title"));
            Assert.Contains("2,868 diamonds", Scene.Text("FunFact/Info/FunFact"));
        }

        [Fact]
        public void ATapSkipsTheWinSequenceAndNextShowsTheWinScreen()
        {
            // A touch skips the win sequence; after Next and 4 seconds the win screen is up and
            // the pieces are back at unit scale.
            var s = Solve().Do("touch", "tap NextButton", "wait 4");
            Assert.True(Scene.Active("WinScreen"));
            Assert.Equal(Vector3.one, Scene.Find("Piece_1_0_B").transform.localScale);
        }

        [Fact]
        public void ATapWhileLeavingTheFunFactBringsItBackAndNextStillEndsOnTheWinScreen()
        {
            // A touch 80 frames after Next, while the fun fact is leaving, brings it back, so the
            // win screen is not reached yet; a second Next still gets there.
            var s = Solve().Do("touch", "tap NextButton", "frames 80", "touch", "wait 4");
            Assert.False(Scene.Active("WinScreen"));
            s.Do("tap NextButton", "wait 4");
            Assert.True(Scene.Active("WinScreen"));
            Assert.Equal(Vector3.one, Scene.Find("Piece_1_0_B").transform.localScale);
        }
    }
}
