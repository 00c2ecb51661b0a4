// Scene "Insects" (not in the build list: its asset bundle holds it): the picnic defence game as its
// scene file and inspector would hold it. The table is at the origin, seen from above by the AR camera.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static StandInPlayer.Kit;
using State = Insects_MainController.GameState;

namespace StandInPlayer
{
    [Player.Scene("Insects")]
    public static class InsectsScene
    {
        /// <summary>
        /// Builds every object of the scene from nothing, in an order that matters where one helper
        /// reads what an earlier one set: Boss reads its baby bug's walk clip name, so the three
        /// small bugs are built before their bosses.
        /// </summary>
        public static void Build(string scene)
        {
            var ui = Go("UI Root");
            ui.transform.position = new Vector3(5000, 0, 0); // apart from the table: the UI camera's rays meet no bug
            Add<UIRoot>(ui);
            Add<UIPanel>(ui);
            UICamera(ui);

            var cam = Camera("ARCamera", true);
            // A 90° pitch turns the camera's forward axis down the negative y axis, so from a
            // height of 90 it looks straight down at the table at the origin.
            cam.transform.position = new Vector3(0, 90, 0);
            cam.transform.rotation = Quaternion.Euler(90, 0, 0);
            var audio = Add<AudioController>(Go("AudioController"));

            var main = Add<Insects_MainController>(Go("Insects_MainController"));
            // The known-tracker and known-bug lists start as empty lists rather than null.
            main.knownTrackers = new List<GameObject>();
            main.knownBugs = new List<GameObject>();
            main.arCameraHolder = Go("ARCameraHolder");
            var target = Go("ImageTarget");
            Add<Vuforia.TrackableBehaviour>(target);
            Add<Insects_GameTrackableHandler>(target);

            // The table cloth and the food are built as children of the LazySusan, so whatever
            // moves the LazySusan's transform carries them along with it.
            var susan = Go("LazySusan");
            Add<RotateInPlace>(susan);
            Go("TableCloth", susan);
            var food = Go("FoodObject", susan);
            // The food gets a 4-unit trigger box but no Rigidbody, so the kinematic Rigidbody on
            // each bug is what lets Unity raise trigger events when a bug reaches the food.
            food.tag = "food";
            Add<BoxCollider>(food, c => { c.isTrigger = true; c.size = Vector3.one * 4; });
            // Each food gets three stage prefabs from Stages, e.g. Apple0, Apple1 and Apple2.
            main.AppleBreakdown = Stages("Apple");
            main.MelonBreakdown = Stages("Melon");
            main.BurgerBreakdown = Stages("Burger");
            main.FlowerBreakdown = Stages("Flower");

            main.MainMusicGO = Music("MainMusic", true);
            main.BossMusicGO = Music("BossMusic", false);
            main.BugSounds = new[] { Clip("bug_squish"), Clip("bug_splat") };
            main.BossBugSound = Clip("boss_squish");
            main.BossBugSoundChime = Clip("boss_chime");
            main.BossBugSoundChimeTut = Clip("tutorial_chime");
            main.squashEffects = new[] { Prefab("SquashEffect"), Prefab("PinchEffect"), Prefab("SliceEffect") };

            // the wave table's order: three bugs, their three bosses, the ally
            var ant = Bug("FireAnt", "fireant", true, false, false);
            var spider = Bug("Spider", "recluse_spider", false, true, false);
            var mosquito = Bug("Mosquito", "mosquito", false, false, true);
            var ally = Prefab("Ally");
            // Unlike the bugs made by Bug, the ally gets no kinematic Rigidbody and keeps its
            // prefab rotation; it has canSmash and canSlice set, while canPinch keeps its default.
            Add<BoxCollider>(ally, c => c.size = Vector3.one * 3);
            Model(ally, "ladybug");
            Add<AllyController>(ally, a => { Animations(a, "ladybug"); a.canSmash = a.canSlice = true; });
            // Each Boss takes the small bug beside it twice: once for its clip prefix and once as
            // its spawnBug. Its smash, slice and pinch flags are passed again here and match that
            // bug's flags.
            main.bugTypes = new[] { ant, spider, mosquito, Boss("BossAnt", ant, true, false, false), Boss("BossSpider", spider, false, true, false),
                Boss("BossMosquito", mosquito, false, false, true), ally };

            // screens
            var start = Go("StartScreen", ui);
            Label(start, "Title", "DEFEND THE PICNIC!");
            // The play button moves only to the Pause state, whose screen asks the player to find
            // the picnic table; the quit button on that screen goes back to Start.
            Label(StateButton(start, "PlayButton", State.Pause), "Label", "PLAY");
            Add<GetHighScore>(Label(start, "HighScore", "HIGH SCORE: ").gameObject);
            // Three steps with value 0 start the difficulty on its first step. onChange gets the
            // callback Bound builds from the controller's ChangeDifficulty and this slider, and
            // DifficultyDescriptions reads the same slider to fill its title and description
            // labels.
            var slider = Add<UISlider>(Go("DifficultySlider", start), s => { s.numberOfSteps = 3; s.value = 0; });
            slider.onChange.Add(Bound(main, "ChangeDifficulty", slider));
            Add<DifficultyDescriptions>(start, d => { d.sliderBar = slider; d.titleLabel = Label(start, "DifficultyTitle"); d.descLabel = Label(start, "DifficultyDescription"); });
            Label(Button(start, "MenuButton", main, "BackToMainMenu"), "Label", "MENU");
            Label(Toggle(start, "TableClothToggle", true, main, "ToggleTableCloth").gameObject, "Label", "TABLE CLOTH");
            Label(Toggle(start, "BGMusicToggle", true, audio, "ToggleBGMusic").gameObject, "Label", "MUSIC");
            Label(Slider(start, "MusicSlider", audio, "ChangeMusicSlider").gameObject, "Label", "MUSIC VOLUME");
            Label(Slider(start, "SoundSlider", audio, "ChangeSoundSlider").gameObject, "Label", "SOUND VOLUME");
            Label(Button(start, "ResetHighScoreButton", main, "ResetHighScore"), "Label", "RESET HIGH SCORE");

            // Every screen but the start screen is created with false as its active flag, so only
            // the start screen shows when the scene opens.
            var play = Go("PlayScreen", ui, false);
            main.bugsSmashedLabel = Label(play, "Score", "0");
            main.foodDurabilityBar = Sprite(play, "FoodBar", "foodbar");

            var pause = Go("PauseScreen", ui, false);
            Label(pause, "Label", "FIND THE PICNIC TABLE TO PLAY");
            Label(StateButton(pause, "QuitButton", State.Start), "Label", "QUIT");

            var win = Go("WinScreen", ui, false);
            Label(win, "Label", "YOU WIN!");

            var lose = Go("LoseScreen", ui, false);
            Label(lose, "Label", "THE BUGS ATE YOUR PICNIC!");
            Label(lose, "BugsKilled");
            Label(lose, "MostBugsKilled");
            main.tapToContinueLabel = Label(lose, "TapToContinue", "TAP TO CONTINUE").gameObject;

            // Each state gets a one-element array, so the controller's screens per state are
            // exactly the five screens built above.
            main.startScreens = new[] { start };
            main.playScreens = new[] { play };
            main.pauseScreens = new[] { pause };
            main.winScreens = new[] { win };
            main.loseScreens = new[] { lose };

            // The first three tutorials each hold a model of the bug they teach, with its death
            // clip name. The last one, about the ladybug, passes no model and so gets no Animation
            // child.
            main.Tutorials = new[]
            {
                Banner(ui, "Tutorial0", "TAP THE FIRE ANT TO SMASH IT", "Fire Ant FBX", "fireant_death"),
                Banner(ui, "Tutorial1", "SWIPE THE SPIDER TO SLICE IT", "Recluse Spider", "recluse_spider_death"),
                Banner(ui, "Tutorial2", "PINCH THE FLY TO SQUEEZE IT", "House Fly", "housefly_death"),
                Banner(ui, "Tutorial3", "DON'T HIT THE LADYBUG! TAP TO GO ON"),
            };
            // Three boss banners, BossGraphic0 to BossGraphic2. Each gets an Insects_HideOnState
            // with hideOnState set to Play and hideOnNot switched on.
            main.BossGraphics = Enumerable.Range(0, 3).Select(i => Banner(ui, "BossGraphic" + i, "BOSS BUG DEFEATED!")).ToArray();
            foreach (var b in main.BossGraphics) Add<Insects_HideOnState>(b, h => { h.hideOnState = State.Play; h.hideOnNot = true; });
        }

        /// <summary>
        /// Names the three stages by appending 0, 1 and 2 to the food, e.g. Melon0, Melon1 and
        /// Melon2.
        /// </summary>
        static GameObject[] Stages(string fruit) { return Enumerable.Range(0, 3).Select(i => Prefab(fruit + i)).ToArray(); }

        /// <summary>
        /// The AudioSource plays the clip with the object's own name and loops it, e.g. the
        /// MainMusic object plays the MainMusic clip. The main music starts active, the boss music
        /// inactive.
        /// </summary>
        static GameObject Music(string name, bool active)
        {
            var go = Go(name, null, active);
            Add<AudioSource>(go, a => { a.clip = Clip(name); a.loop = true; });
            return go;
        }

        /// <summary>
        /// The button changes the game state through an Insects_ChangeStateOnClick set to the
        /// target state, not through a method binding.
        /// </summary>
        static GameObject StateButton(GameObject parent, string name, State to)
        {
            var go = Go(name, parent);
            Add<UIButton>(go);
            Add<Insects_ChangeStateOnClick>(go, c => c.toState = to);
            return go;
        }

        /// A tutorial or boss banner: hidden until the controller shows it; a tutorial holds the bug it kills.
        static GameObject Banner(GameObject ui, string name, string text, string model = null, string death = null)
        {
            var go = Go(name, ui, false);
            Label(go, "Label", text);
            // The model child is named after the model and holds an empty clip registered under
            // the death name, e.g. fireant_death, so a lookup of that clip name on it finds one.
            if (model != null) Add<Animation>(Go(model, go)).AddClip(new AnimationClip(), death);
            return go;
        }

        /// <summary>
        /// The suffixes shared by Model and Animations keep the clip names on a bug's model equal
        /// to the names its controller is given.
        /// </summary>
        static readonly string[] Clips = { "idle", "walk", "attack", "death" };

        static void Model(GameObject bug, string clips)
        {
            var anim = Add<Animation>(Go("Model", bug));
            // Each clip is named prefix_suffix; idle and walk loop, attack and death play once,
            // e.g. fireant_walk loops and fireant_death plays once.
            foreach (var c in Clips) anim.AddClip(new AnimationClip { wrapMode = c == "idle" || c == "walk" ? WrapMode.Loop : WrapMode.Once }, clips + "_" + c);
        }

        static void Animations(MonoBehaviour bug, string clips)
        {
            // Sets idleAnimation, walkAnimation and attackAnimation from their suffixes, but death
            // goes to deadAnimation, e.g. for "ladybug" deadAnimation becomes ladybug_death.
            foreach (var c in Clips) Set(bug, c == "death" ? "deadAnimation" : c + "Animation", clips + "_" + c);
        }

        /// <summary>
        /// size sets each side of the box collider: 3 for ordinary bugs, 6 when Boss calls this.
        /// </summary>
        static GameObject Bug(string name, string clips, bool smash, bool slice, bool pinch, float size = 3)
        {
            var go = Prefab(name);
            go.transform.rotation = Quaternion.Euler(0, -90, 0); // facing the table's centre from its place on the ring
            Add<BoxCollider>(go, c => c.size = Vector3.one * size);
            Add<Rigidbody>(go, r => r.isKinematic = true); // moved by its script; the food's trigger meets it
            Model(go, clips);
            Add<BugController>(go, b => { Animations(b, clips); b.canSmash = smash; b.canSlice = slice; b.canPinch = pinch; });
            return go;
        }

        static GameObject Boss(string name, GameObject baby, bool smash, bool slice, bool pinch)
        {
            // The boss prefix comes from the baby's walk clip: fireant_walk loses "_walk" to give
            // fireant, then boss_fireant. This works only because Bug has already added the baby's
            // BugController and set its walkAnimation.
            var go = Bug(name, "boss_" + baby.GetComponent<BugController>().walkAnimation.Replace("_walk", ""), smash, slice, pinch, 6);
            var boss = go.GetComponent<BugController>();
            boss.isBoss = true;
            // A boss gets life 20, its baby prefab as spawnBug, and a health bar sprite as its own
            // child.
            boss.life = 20;
            boss.spawnBug = baby;
            boss.healthBar = Sprite(go, "HealthBar", "healthbar").gameObject;
            return go;
        }
    }
}
