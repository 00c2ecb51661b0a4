// Scene "Main" (build index 0): the main menu as its scene file and inspector would hold it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static StandInPlayer.Kit;

namespace StandInPlayer
{
    [Player.Scene("Main", 0)]
    public static partial class MainScene
    {
        /// The puzzles by index (ContentManager's order): internal name, type, free, extra bundle, fun facts from the bundle.
        public static readonly (string name, CodeRedemption.PuzzleType type, bool additional, bool bundleFunFacts)[] Puzzles =
        {
            ("Anatomy", CodeRedemption.PuzzleType.Anatomy, true, false),
            ("Periodic", CodeRedemption.PuzzleType.PeriodicTable, false, false),
            ("Solar", CodeRedemption.PuzzleType.Solar_Chart, true, false),
            ("Construction", CodeRedemption.PuzzleType.Construction, true, true),
            ("Princess", CodeRedemption.PuzzleType.Dress_Design, false, false),
            ("Insects", CodeRedemption.PuzzleType.Insects, false, false),
            ("Dinosaurs", CodeRedemption.PuzzleType.Dinosaur, true, true),
            ("SeaLife", CodeRedemption.PuzzleType.Sea_Life, true, true),
            ("Safari", CodeRedemption.PuzzleType.Safari, true, true),
            ("Basketball", CodeRedemption.PuzzleType.Basketball, false, false),
            ("Football", CodeRedemption.PuzzleType.Football, true, true),
            ("Soccer", CodeRedemption.PuzzleType.Soccer, false, false),
            ("USA", CodeRedemption.PuzzleType.USA, true, true),
            ("Picnic", CodeRedemption.PuzzleType.Picnic, true, true),
        };
        /// <summary>
        /// The index into Puzzles of the one puzzle whose PuzzleStats get freePuzzle set; index 5
        /// is Insects.
        /// </summary>
        public const int FreePuzzle = 5;

        /// <summary>
        /// Static so that BuildSelectBuildPuzzle can reach the controller and the UI root without
        /// parameters; Build assigns both before calling it.
        /// </summary>
        static MainController main;
        static GameObject uiRoot;

        /// <summary>
        /// Builds the menus, then hands off to BuildSelectBuildPuzzle, BuildJigsaw and BuildUnlock.
        /// The position of an entry in Puzzles is the index that every stats node, PuzzleStats and
        /// puzzle button carries.
        /// </summary>
        public static void Build(string scene)
        {
            var managers = Go("Managers"); // before the UI Root: LanguageAssets wakes before the labels read texts
            uiRoot = Go("UI Root");
            Add<UIRoot>(uiRoot);
            Add<UIPanel>(uiRoot);
            UICamera(uiRoot);

            var language = Add<LanguageAssets>(Go("LanguageAssets", managers));
            var music = Go("AppMusic", managers);
            // The AudioSource, with its looped MainMusic clip at volume 0.8, is on the object
            // before AppMusic is added beside it.
            Add<AudioSource>(music, a => { a.clip = Clip("MainMusic"); a.loop = true; a.volume = 0.8f; });
            var appMusic = Add<AppMusic>(music);
            var content = Add<ContentManager>(Go("ContentManager", managers));
            // AssetBundleReference sits at the scene root, not under Managers; its cannot-connect
            // prompt is assigned further down.
            var bundles = Add<AssetBundleReference>(Go("AssetBundleReference"));
            var stats = Add<PuzzleStatsController>(Go("PuzzleStatsController", managers));
            // Adds one PuzzleStatsNode child per Puzzles entry, named for the puzzle and indexed
            // by its position. A puzzle that loads fun facts from its bundle gets one fun-fact
            // node and every other puzzle none, e.g. Construction gets 1 and Anatomy 0.
            stats.puzzleStatsNodes = Puzzles.Select((p, i) => Add<PuzzleStatsNode>(Go(p.name, stats.gameObject), n =>
            {
                n.puzzleIndex = i;
                n.puzzleType = p.type;
                n.puzzleInternalName = p.name;
                n.assetBundleVersionNumber = 1;
                n.hasAdditionalAssets = p.additional;
                n.loadFunFactsFromAssetBundle = p.bundleFunFacts;
                n.numberOfFunFactNodes = p.bundleFunFacts ? 1 : 0;
                // A 4×4 texture named for the puzzle, e.g. Anatomy_Thumbnail.
                n.puzzleThumbnail = new Texture2D(4, 4) { name = p.name + "_Thumbnail" };
            })).ToArray();

            main = Add<MainController>(Go("MainController", managers));
            main.contentManager = content;

            // main menu
            var menu = main.screen_MainMenu = Go("MainMenu", uiRoot);
            Label(menu, "Title", "Interactive Puzzles", "AppTitle");
            var playButton = Button(menu, "PlayButton", main, "EnterPlayMode");
            Label(playButton, "Label", "Play", "Play");
            var buildButton = Button(menu, "BuildButton", main, "EnterBuildMode");
            Label(buildButton, "Label", "Build", "Build");
            // Each loop pass has its own lang variable, so each LanguageButton's callback sets the
            // language of its own button, English or Spanish.
            foreach (var lang in new[] { "English", "Spanish" })
            {
                var b = Go(lang, menu);
                Add<UIButton>(b);
                Sprite(b, "Background", "button");
                Add<LanguageButton>(b, l => l.language = lang);
            }
            // The UITexture is added first, so it is already on the Flag object when LanguageFlag
            // is added.
            Add<LanguageFlag>(Go("Flag", menu).AddComponent<UITexture>().gameObject);
            // options: the music switch, handing on its value as the inspector binds onChange
            Toggle(Go("OptionsPanel", menu), "MusicToggle", true, appMusic, "ToggleMusic");

            // AR puzzle list
            var select = main.screen_SelectPuzzle = Go("SelectPuzzle", uiRoot, false);
            Label(select, "Title", "Choose a puzzle", "ChoosePuzzle");
            var statsList = new List<PuzzleStats>();
            // Each button calls SelectPuzzle with its index, and its PuzzleStats is collected in
            // the same order, so main.puzzleStats[i] belongs to Puzzles[i].
            for (int i = 0; i < Puzzles.Length; i++)
            {
                var b = Button(select, Puzzles[i].name, main, "SelectPuzzle", i);
                Label(b, "Label", Puzzles[i].name, Puzzles[i].name + "Title");
                statsList.Add(Stats(b, i));
            }
            main.puzzleStats = statsList.ToArray();
            var back = Button(select, "BackButton", main, "ToggleScreen", menu);
            Label(back, "Label", "Back", "Back");

            // explore confirmation
            var confirm = main.Screen_ExploreConfirmation = Go("ExploreConfirmation", uiRoot, false);
            main.label_exploreConfirmationTitle = Label(confirm, "Title");
            main.label_exploreConfirmationDescription = Label(confirm, "Description");
            main.exploreConfirmationThumbnail = Texture(confirm, "Thumbnail");
            // The download and explore buttons both call LoadPuzzle; the controller keeps them as
            // separate fields.
            main.exploreConfirmationDownloadButton = Button(confirm, "DownloadButton", main, "LoadPuzzle");
            Label(main.exploreConfirmationDownloadButton, "Label", "Download", "Download");
            main.exploreConfirmationExploreButton = Button(confirm, "ExploreButton", main, "LoadPuzzle");
            Label(main.exploreConfirmationExploreButton, "Label", "Explore", "Explore");
            // The close button passes nothing to show and only the confirmation screen to hide.
            ShowHide(confirm, "CloseButton", null, new[] { confirm });

            // loading screen
            var loading = main.screen_PlayLoading = Go("PlayLoading", uiRoot, false);
            main.label_LoadingTypeIndicator = Label(loading, "LoadingType");
            main.label_LoadingPuzzleName = Label(loading, "PuzzleName");
            main.label_LoadingProgressText = Label(loading, "Progress");
            main.ui_LoadingProgressBar = Add<UIProgressBar>(Go("ProgressBar", loading));
            var cannotConnect = bundles.cannotConnectToInternetPrompt = Go("CannotConnectPrompt", uiRoot, false);
            Label(cannotConnect, "Message", "Cannot connect to the internet", "CannotConnect");
            // OK returns to the main menu: it shows the menu and hides the prompt along with the
            // loading and confirmation screens that may still be open.
            ShowHide(cannotConnect, "OkButton", new[] { menu }, new[] { cannotConnect, loading, confirm });

            // Order matters here: BuildSelectBuildPuzzle stores screen_SelectBuildPuzzle, and the
            // set-up and GUI screens are created next, all before BuildJigsaw reads the three
            // screens from main.
            BuildSelectBuildPuzzle(content);
            main.screen_SetUpPuzzle = Go("SetUpPuzzle", uiRoot, false);
            main.screen_PuzzleGUI = Go("PuzzleGUI", uiRoot, false);
            BuildJigsaw(main);
            BuildUnlock(main, content);
        }

        /// <summary>
        /// Adds the PuzzleStats for one index; only index FreePuzzle, 5 (Insects), gets freePuzzle
        /// true.
        /// </summary>
        static PuzzleStats Stats(GameObject go, int index)
        {
            return Add<PuzzleStats>(go, s =>
            {
                s.puzzleIndex = index;
                s.puzzleID = Puzzles[index].name;
                s.freePuzzle = index == FreePuzzle;
            });
        }

        /// A puzzle button as DigitalPuzzleButton reads it: PuzzlePreview texture, Lock, Label children.
        static DigitalPuzzleButton PuzzleButton(GameObject parent, int index, RedemptionScreen redemption)
        {
            // The button object takes the puzzle's name and gets the same kind of PuzzleStats as
            // the AR list buttons.
            var b = Go(Puzzles[index].name, parent);
            Stats(b, index);
            Texture(b, "PuzzlePreview", Puzzles[index].name + "_Preview");
            Sprite(Go("Lock", b), "Icon", "lock");
            Label(b, "Label", Puzzles[index].name, Puzzles[index].name + "Title");
            return Add<DigitalPuzzleButton>(b, d => { d.puzzleType = Puzzles[index].type; d.redemptionScreen = redemption; });
        }

        /// <summary>
        /// Builds the build-mode picker: one category button per puzzle, each opening an inactive
        /// selection that holds that puzzle's DigitalPuzzleButton.
        /// </summary>
        static void BuildSelectBuildPuzzle(ContentManager content)
        {
            var screen = main.screen_SelectBuildPuzzle = Go("SelectBuildPuzzle", uiRoot, false);
            var controller = Add<SelectBuildPuzzleController>(screen);
            controller.screen_MainMenu = main.screen_MainMenu;
            controller.scrollView = Add<UIScrollView>(Go("ScrollView", screen));
            var categories = controller.puzzleCategory = Go("Categories", controller.scrollView.gameObject);
            var selections = new List<GameObject>();
            var buttons = new List<DigitalPuzzleButton>();
            for (int i = 0; i < Puzzles.Length; i++)
            {
                // a category per puzzle; its selection holds the puzzle's build image
                var selection = Go(Puzzles[i].name + "Puzzles", controller.scrollView.gameObject, false);
                // The redemption screen is passed as null. The button is then renamed from the
                // puzzle's name to name plus "Puzzle", e.g. AnatomyPuzzle inside the
                // AnatomyPuzzles selection.
                var b = PuzzleButton(selection, i, null);
                b.name = Puzzles[i].name + "Puzzle";
                buttons.Add(b);
                // The key joins the enum member's name to the puzzle's name, e.g.
                // PeriodicTable/Periodic_Preview for the Periodic puzzle.
                Resources.Register(Puzzles[i].type + "/" + Puzzles[i].name + "_Preview", new Texture2D(4, 4) { name = Puzzles[i].name + "_Preview" });
                // Each category button shows its own selection and hides the whole category list.
                var category = ShowHide(categories, Puzzles[i].name, new[] { selection }, new[] { categories });
                Label(category, "Label", Puzzles[i].name, Puzzles[i].name + "Title");
                selections.Add(selection);
            }
            // selections and buttons are filled in Puzzles order, so both arrays are indexed like
            // Puzzles. All 14 buttons go to the content manager as its locked buttons.
            controller.puzzleCategorySelections = selections.ToArray();
            content.lockedButtons = buttons.ToArray();
            var back = Button(screen, "BackButton", controller, "Back");
            Label(back, "Label", "Back", "Back");
        }

        static partial void BuildJigsaw(MainController main);
        static partial void BuildUnlock(MainController main, ContentManager content);
    }
}
