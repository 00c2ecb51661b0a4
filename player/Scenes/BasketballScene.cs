// Scene "Basketball": the AR basketball tour as its scene file and inspector would hold it.
using System.Linq;
using UnityEngine;
using static StandInPlayer.Kit;

namespace StandInPlayer
{
    [Player.Scene("Basketball")]
    public static class BasketballScene
    {
        public static void Build(string scene)
        {
            // This scene builds its own UI root instead of calling GeneralScene.SceneRoot, so it
            // has no AppMusic or LanguageAssets objects.
            var arCamera = Camera("ARCamera", true).gameObject;
            var uiRoot = Go("UI Root");
            Add<UIRoot>(uiRoot);
            Add<UIPanel>(uiRoot);
            UICamera(uiRoot);

            // the controller's object is the stamp: its clip's end calls ActivateCheck
            var c = Add<Basketball_MainController>(Go("Basketball_MainController", uiRoot));
            Sprite(c.gameObject, "Stamp", "stamp");
            var stampClip = new AnimationClip();
            // The clip's event at 0.9 s names ActivateCheck. playAutomatically is off, so the
            // stamp clip plays only when something starts it.
            stampClip.AddEvent(new AnimationEvent { time = 0.9f, functionName = "ActivateCheck" });
            Add<Animation>(c.gameObject, a => { a.playAutomatically = false; a.AddClip(stampClip, "Stamp"); });
            Add<AudioSource>(c.gameObject, a => a.loop = true); // the music
            c.StampAnimation = c.gameObject;
            // Current and last state both start at Menu.
            c.cState = c.lState = Basketball_MainController.GameState.Menu;
            c.arCamera = arCamera;
            c.stampSound = new AudioClip { name = "stamp" };
            c.tutorialLevelSwitchSound = new AudioClip { name = "levelSwitch" };
            c.songs = new[] { new AudioClip { name = "BasketballMusic" }, new AudioClip { name = "FinalLevelMusic" } };

            // menu: the players' names, start, solo play, back to the app
            var menu = c.MainMenuScreen = Go("MainMenuScreen", uiRoot);
            var players = Go("Players", uiRoot);
            // Each player's name field submits into that player's own PlayerProfile through
            // SetMyPlayer, which is handed the input.
            foreach (var n in new[] { "Player1", "Player2" })
            {
                var profile = Add<PlayerProfile>(Go(n, players));
                var field = Go(n + "Name", menu);
                var input = Add<UIInput>(field, i => i.label = Label(field, "Label"));
                input.onSubmit.Add(Bound(profile, "SetMyPlayer", input));
            }
            // Found by name under Players, so this is the profile object created in the loop
            // above.
            c.player1Object = players.transform.Find("Player1").gameObject;
            // Both the start button and the solo play button call StartTour.
            Button(menu, "StartButton", c, "StartTour");
            c.CoverStartButton = Sprite(menu, "CoverStartButton", "cover").gameObject;
            c.SoloPlayButton = Button(menu, "SoloPlayButton", c, "StartTour");
            Button(menu, "QuitToMainButton", c, "QuitToMainApplication");
            // Three toggles, MusicToggle, ArrowsToggle and BallTargetToggle, start on and call
            // ToggleMusic, ToggleArrows and ToggleBallTarget.
            foreach (var o in new[] { "Music", "Arrows", "BallTarget" }) Toggle(menu, o + "Toggle", true, c, "Toggle" + o);

            // HUD: score, countdown, help, the hoop and monster icons
            var hud = c.HudElements = Go("HudElements", uiRoot, false);
            c.scoreLabel = Label(hud, "Score");
            c.countdownLabel = Label(hud, "Countdown");
            c.helpTextLabel = Label(hud, "HelpText").gameObject;
            c.finalLevelText = Label(hud, "FinalLevelText", "Final level!").gameObject;
            c.targetIndicatorPanel = Add<UIPanel>(Go("TargetIndicator", hud));
            Sprite(c.targetIndicatorPanel.gameObject, "BallTarget", "target");
            Add<Animation>(c.helpTextLabel);
            Add<Animation>(c.finalLevelText);
            // Adds four ball icons, Shot1 to Shot4, and four X marks in order, matching the four
            // balls of levels 1 to 7.
            for (int i = 1; i <= 4; i++)
            {
                c.shotSprites.Add(Sprite(hud, "Shot" + i, "ball"));
                c.shotXSprites.Add(Sprite(hud, "ShotX" + i, "x").gameObject);
            }
            // MonsterModel01/02 and "MonsterSprite X01/02" are the names Monster gives level 8's
            // monsters as icon names, for icons 1 and 2. The X sprites start disabled.
            for (int i = 1; i <= 2; i++)
            {
                c.finalLevelMonsterSkins.Add(Add<SkinnedMeshRenderer>(Go("MonsterModel0" + i, hud)));
                Sprite(hud, "MonsterSprite X0" + i, "x").enabled = false;
            }

            // screens
            var pause = c.PauseScreen = Go("PauseScreen", uiRoot, false);
            Label(pause, "Message", "Point the camera at the court");
            Button(pause, "QuitButton", c, "QuitGame");
            var win = c.WinScreen = Go("WinScreen", uiRoot, false);
            Label(win, "Title", "Level complete!");
            Add<WinScreenAnimation>(win, w =>
            {
                w.backgroundWidget = Sprite(win, "Background");
                // Five fade panels, Fade0 to Fade4, and three widening bars, Bar1 to Bar3.
                w.fadeInPanels = Enumerable.Range(0, 5).Select(i => Add<UIPanel>(Go("Fade" + i, win))).ToArray();
                w.wideningSprites = Enumerable.Range(1, 3).Select(i => (UIWidget)Sprite(win, "Bar" + i, "bar")).ToArray();
            });
            Button(win, "NextRoundButton", c, "NextRound");
            Button(win, "QuitButton", c, "QuitGame");
            c.PlayerReadyPanel = Go("PlayerReadyPanel", uiRoot, false);

            // the court on the image target
            var target = Go("ImageTarget");
            Add<Vuforia.TrackableBehaviour>(target);
            Add<Vuforia.BasketballTrackableEventHandler>(target, h => h.basketballController = c);
            var court = Go("Court", target);
            // The court carries the Ground tag and a box collider.
            court.tag = "Ground";
            Add<BoxCollider>(court);

            // splat is set before the levels are built, because Monster copies it into each level
            // 8 monster's splatPrefab.
            splat = Prefab("Splat");
            // Nine level templates, index 0 to 8, kept in order in levels.
            c.levels = Enumerable.Range(0, 9).Select(Level).ToArray();
        }

        /// A level template: its stats, its balls and its hoops (level 0 the tutorial, level 8 the monsters).
        static GameObject Level(int index)
        {
            var level = Prefab("Level0" + index);
            Add<LevelStats>(level);
            // The tutorial gets ten balls and every other level four. Ball b sits b units along x
            // at z -5.
            for (int b = 1; b <= (index == 0 ? 10 : 4); b++)
            {
                var ball = Go("Ball" + b, level);
                ball.tag = "Ball";
                ball.transform.localPosition = new Vector3(b, 0, -5); // on the rack, apart from the hoops
                Add<SphereCollider>(ball);
                // The balls start kinematic, so physics leaves them in place.
                Add<Rigidbody>(ball, r => r.isKinematic = true);
                Add<Basketball_Ball>(ball);
            }
            if (index == 0)
            {
                Add<Animation>(level);
                Go("Spotlights", level);
                // Tutorial hoops: Hoop1 to Hoop4 are tagged Level2Hoops with icons 0 to 3, then
                // Hoop5 to Hoop7 are tagged Level3Hoops with icons 0 to 2.
                for (int i = 0; i < 4; i++) Hoop(level, i + 1, i, "Level2Hoops");
                for (int i = 0; i < 3; i++) Hoop(level, i + 5, i, "Level3Hoops");
                var can = Go("TrashCan", level);
                Add<BoxCollider>(can);
                Add<Animation>(can);
                // The can comes after the hoops because it finds Hoop5 by name; its
                // InteractionObject plays Fall.
                Add<InteractionObject>(can, o => { o.animationToPlay = "Fall"; o.myHoop = level.transform.Find("Hoop5").gameObject; });
            }
            else if (index == 8)
            {
                // Level 8 has two monsters, each in its own group: MonsterA in MonsterA-Pal with
                // icon 1, and MonsterD in MonsterD-Special with icon 2.
                var pal = Monster(level, "MonsterA", "MonsterA-Pal", 1, LevelNineMonster.WhichMonster.MonsterA);
                var dad = Monster(level, "MonsterD", "MonsterD-Special", 2, LevelNineMonster.WhichMonster.MonsterC);
                dad.pathPoints = Enumerable.Range(0, 3).Select(i => Go("PathPoint" + i, level)).ToArray();
                // PathPoint0 is left where Go puts it, PathPoint1 goes one unit right and
                // PathPoint2 one unit forward, all in world space.
                dad.pathPoints[1].transform.position = Vector3.right;
                dad.pathPoints[2].transform.position = Vector3.forward;
                // The pal's group object, not the monster itself, goes into monsterPals.
                dad.monsterPals.Add(pal.transform.parent.gameObject);
            }
            else
            {
                // Level 1 gets Hoop1 to Hoop3 and levels 2 to 7 only Hoop1, all Untagged.
                for (int i = 0; i < (index == 1 ? 3 : 1); i++) Hoop(level, i + 1, i, "Untagged");
                if (index == 1)
                {
                    var crate = Go("Crate", level);
                    Add<BoxCollider>(crate);
                    Add<Rigidbody>(crate);
                    // Built after the hoops because it finds Hoop3 by name; destroying the crate
                    // activates Hoop3.
                    Add<DestructableObject>(crate, d => d.SetThisActiveOnDestroy = level.transform.Find("Hoop3").gameObject);
                }
            }
            return level;
        }

        /// A hoop: a trigger worth 5000 points per icon place, its HUD icon by index.
        static void Hoop(GameObject level, int number, int icon, string tag)
        {
            var hoop = Go("Hoop" + number, level);
            hoop.tag = tag;
            Add<BoxCollider>(hoop, b => b.isTrigger = true);
            Add<Animation>(hoop);
            // Points grow with the icon: icon 0 is worth 5000 and icon 2 is worth 15000.
            Add<PointSensor>(hoop, p => { p.points = 5000 * (icon + 1); p.iconIndex = icon; });
        }

        /// <summary>
        /// Shared by Build and Monster, so it must be set before Level(8) runs.
        /// </summary>
        static GameObject splat;

        /// A level 8 monster in its group, with its score popup and HUD icon names.
        static LevelNineMonster Monster(GameObject level, string name, string group, int icon, LevelNineMonster.WhichMonster type)
        {
            var g = Go(group, level);
            var m = Go(name, g);
            Add<BoxCollider>(m);
            Add<Animation>(m);
            Add<SkinnedMeshRenderer>(Go("Skin", m));
            var popup = Go("ScorePopup", g);
            Add<Animation>(popup);
            return Add<LevelNineMonster>(m, x =>
            {
                x.monsterType = type;
                // Icon 1 gives "MonsterModel01" and "MonsterSprite X01", the HUD names that Build
                // creates.
                x.monsterIconName = "MonsterModel0" + icon;
                x.monsterXIconName = "MonsterSprite X0" + icon;
                // The popup is the monster's sibling in the group, not its child.
                x.myScoreLabel = Label(popup, "ScoreLabel");
                x.splatPrefab = splat;
            });
        }
    }
}
