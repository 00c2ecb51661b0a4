// Scene "Main", its build part: the puzzle set-up screen, the jigsaw and its camera, the puzzle GUI,
// the win sequence and win screen, and the Resources fun-fact prefabs.
using System.Linq;
using UnityEngine;
using static StandInPlayer.Kit;

namespace StandInPlayer
{
    public static partial class MainScene
    {
        /// <summary>
        /// Each row gives piece count, width and height; every row's count equals width times
        /// height, e.g. 24 = 6 × 4. The seven rows match the seven steps of the piece-count slider.
        /// </summary>
        static readonly int[,] PieceCounts = { { 6, 3, 2 }, { 12, 4, 3 }, { 24, 6, 4 }, { 36, 9, 4 }, { 54, 9, 6 }, { 96, 12, 8 }, { 150, 15, 10 } };

        static partial void BuildJigsaw(MainController main)
        {
            // the jigsaw: camera, background, board, pieces and the touch dragging
            var world = Go("JigsawWorld");
            // At z = -10 with no rotation, the puzzle camera looks along +z toward the jigsaw
            // world's origin.
            var cam = Camera("PuzzleCamera", false, world);
            cam.transform.position = new Vector3(0, 0, -10);
            var background = Add<MeshRenderer>(Go("Background", world));
            // The puzzle object starts inactive, which also keeps its children inactive, the win
            // segment among them, until it is switched on.
            var puzzle = Add<JigsawPuzzle>(Go("JigsawPuzzle", world, false));
            puzzle.piecesParent = Go("Pieces", puzzle.gameObject);
            puzzle.placedPiecesParent = Go("PlacedPieces", puzzle.gameObject);
            puzzle.sampleImage = Go("SampleImage", puzzle.gameObject, false);
            Add<MeshRenderer>(puzzle.sampleImage);
            var dragging = Add<Jigsaw_Mobile>(puzzle.gameObject, j => { j.puzzle = puzzle; j.puzzleCamera = cam; });

            // set up: name, preview, piece count, launch
            var setup = main.screen_SetUpPuzzle;
            // Inside this callback c is not yet assigned, so the parts that need c itself, the
            // slider's callback and the buttons that call c, are built after Add returns.
            var c = Add<DigitalPuzzleController>(Go("DigitalPuzzleController"), d =>
            {
                d.mainController = main;
                d.puzzleObject = puzzle;
                // Turns each PieceCounts row into a PuzzleDimensions, e.g. row 2 gives pieceCount
                // 24, puzzleWidth 6 and puzzleHeight 4.
                d.pieceCounts = Enumerable.Range(0, PieceCounts.GetLength(0)).Select(i => new PuzzleDimensions { pieceCount = PieceCounts[i, 0], puzzleWidth = PieceCounts[i, 1], puzzleHeight = PieceCounts[i, 2] }).ToList();
                d.label_PuzzleName = Label(setup, "PuzzleName");
                d.previewImage = Texture(setup, "Preview", "Preview");
                d.label_PieceCount = Label(setup, "PieceCount");
                // The fullscreen preview and the downloading screen start inactive inside the
                // set-up screen.
                d.fullscreenObject = Go("Fullscreen", setup, false);
                d.previewImage_Fullscreen = Texture(d.fullscreenObject, "Preview", "Preview");
                d.downloadingScreen = Go("Downloading", setup, false);
                d.downloadingProgress = Add<UIProgressBar>(Go("ProgressBar", d.downloadingScreen));
                d.downloadingLabel = Label(d.downloadingScreen, "Progress");
            });
            c.pieceCountSlider = Add<UISlider>(Go("PieceCountSlider", setup), s => { s.numberOfSteps = 7; s.onChange.Add(Call(c, "PieceCountSlide")); });
            // The fullscreen button sits on the preview texture's own object, which exists only
            // after the callback above has run.
            Button(c.previewImage.gameObject, "FullscreenButton", c, "FullscreenOn");
            Button(c.fullscreenObject, "CloseButton", c, "FullscreenOff");
            Label(Button(setup, "LaunchButton", c, "LaunchPuzzle"), "Label", "Play", "Play");
            // Back returns to the build-mode picker, which BuildSelectBuildPuzzle has already
            // stored on main.
            Label(Button(setup, "BackButton", main, "ToggleScreen", main.screen_SelectBuildPuzzle), "Label", "Back", "Back");

            // the puzzle GUI: stats, toggles, background, pause menu, win screen
            var screen = main.screen_PuzzleGUI;
            // Added directly to the GUI screen that Build created before calling this.
            var g = screen.AddComponent<DigitalPuzzleGUI>();
            g.puzzleController = c;
            g.puzzleObject = puzzle;
            var bar = g.guiToggler = Go("GUI", screen);
            g.label_Timer = Label(bar, "Timer");
            g.label_Moves = Label(bar, "Moves");
            g.label_RemainingPieces = Label(bar, "Remaining");
            g.label_PlacedPieces = Label(bar, "Placed");
            g.label_CompletedPercentage = Label(bar, "Completed");
            // Each check sprite is a child of its toggle button, and the GUI holds the sprite's
            // object as that toggle's marker.
            g.edgesToggleObject = Sprite(Button(bar, "EdgesButton", g, "ToggleEdges"), "EdgesOn", "check").gameObject;
            g.previewToggleObject = Sprite(Button(bar, "PreviewButton", g, "TogglePreview"), "PreviewOn", "check").gameObject;
            g.backgroundButtonImage = Go("Image", Button(bar, "BackgroundButton", g, "NextBackground")).AddComponent<UITexture>();
            g.bgTexture = background;
            // Three 4×4 textures named Wood, Felt and Stars; bgTexture refers to the background's
            // MeshRenderer.
            g.backgroundTextures = new[] { "Wood", "Felt", "Stars" }.Select(n => (Texture)new Texture2D(4, 4) { name = n }).ToArray();
            Button(bar, "PauseButton", g, "PauseGame");
            var pause = g.pauseObject = Go("PauseMenu", screen, false);
            Label(Button(pause, "ResumeButton", g, "UnPauseGame"), "Label", "Resume", "Resume");
            Label(Button(pause, "RestartButton", g, "RestartPuzzle"), "Label", "Restart", "Restart");
            Label(Button(pause, "QuitButton", g, "QuitPuzzle"), "Label", "Quit", "Quit");
            var win = g.winScreen = Go("WinScreen", screen, false);
            g.win_timeLabel = Label(win, "Time");
            g.win_movesLabel = Label(win, "Moves");
            g.win_hintsLabel = Label(win, "Hints");
            Label(Button(win, "RestartButton", g, "RestartPuzzle"), "Label", "Restart", "Restart");
            Label(Button(win, "QuitButton", g, "QuitPuzzle"), "Label", "Quit", "Quit");

            // the win sequence: board border, particles, fun fact in landscape and portrait
            var w = g.puzzleWinObject = Add<PuzzleWinSegment>(Go("WinSegment", puzzle.gameObject));
            // The win segment is a child of the puzzle object, so it is active only while the
            // puzzle is. It gets the puzzle, the GUI, the dragging component, the camera and the
            // GUI bar.
            w.puzzleController = puzzle;
            w.puzzleGUI = g;
            w.jigsawPuzzle = dragging;
            w.puzzleCamera = cam;
            w.PuzzleGUIToggler = bar;
            w.puzzleBorder = new Renderer[] { Add<MeshRenderer>(Go("Border", w.gameObject)) };
            w.disableRenderers = new Renderer[] { Add<MeshRenderer>(Go("Lines", w.gameObject)) };
            w.puzzleWinParticles = Go("WinParticles", w.gameObject, false);
            // Landscape and portrait share the same field-of-view range, 40 to 60.
            w.cameraFOV_MaxLandscape = w.cameraFOV_MaxPortrait = 60;
            w.cameraFOV_MinLandscape = w.cameraFOV_MinPortrait = 40;
            // Both fun-fact groups start inactive under the GUI screen and each gets its own
            // ViewedObject child. Only the landscape group holds the info panel with the title,
            // the fun fact and the Next button.
            w.landscapeAssets = Go("FunFact", screen, false);
            w.portraitAssets = Go("FunFact_Portrait", screen, false);
            w.viewedObject = Go("ViewedObject", w.landscapeAssets);
            w.viewedObject_Portrait = Go("ViewedObject", w.portraitAssets);
            var info = Go("Info", w.landscapeAssets);
            w.infoPanel = new[] { Add<UIPanel>(info) };
            w.titleLabel = Label(info, "Title");
            w.funFactLabel = Label(info, "FunFact");
            Label(Button(info, "NextButton", w, "NextButton"), "Label", "Next", "Next");

            // the fun facts of the puzzles that keep them in Resources ("Free_"/"Premium_<name>" by the unlock state)
            foreach (var p in FunFacts)
                foreach (var prefix in new[] { "Free_", "Premium_" })
                {
                    // Two prefabs per FunFacts entry, e.g. Free_Anatomy and Premium_Anatomy, each
                    // given the same title and fact keys and registered under its own name, so the
                    // seven entries give fourteen. The entries are exactly the puzzles that
                    // Puzzles marks as not loading fun facts from their bundle.
                    var fact = Prefab(prefix + p.name);
                    Add<PuzzleFunFactObject>(fact, f => { f.objectName = p.title; f.funFactKeys = p.facts; });
                    Resources.Register(fact.name, fact);
                }
        }

        /// Each Resources fun fact: the puzzle, its title key and fact keys in the puzzle's texts.
        static readonly (string name, string title, string[] facts)[] FunFacts =
        {
            ("Anatomy", "Skeleton", new[] { "Skeleton_FunFact" }),
            ("Periodic", "Hydrogen", new[] { "Hydrogen_FunFact" }),
            ("Solar", "Sun", new[] { "Sun_FunFact" }),
            ("Princess", "Crown", new[] { "Crown_FunFact" }),
            ("Insects", "Ladybug", new[] { "Ladybug_Fact1", "Ladybug_Fact2" }),
            ("Basketball", "Hoop", new[] { "Hoop_FunFact" }),
            ("Soccer", "Goal", new[] { "Goal_FunFact" }),
        };
    }
}
