// Scene "Soccer": the soccer puzzle's menus, penalty minigame, World Cup match and tap-game prototype,
// as its scene file, prefabs and inspector would hold them. The camera looks down the pitch (+x).
using System.Linq;
using UnityEngine;
using Vuforia;
using static StandInPlayer.Kit;

namespace StandInPlayer
{
    [Player.Scene("Soccer")]
    public static class SoccerScene
    {
        /// <summary>
        /// Builds the shared pieces first: the camera, the UI, Options, the main controller and the
        /// two image targets. It then builds the screens, filling Soccer_MainController fields as
        /// each is made, and last the three game prefabs.
        /// </summary>
        public static void Build(string scene)
        {
            var cam = Camera("ARCamera", true);
            cam.transform.position = new Vector3(-80, 0, 0);
            // A 90 degree turn about y maps the camera's forward from +z to +x. From x = -80 it
            // faces the origin at a distance of 80.
            cam.transform.rotation = Quaternion.Euler(0, 90, 0);
            var ui = Go("UI Root");
            Add<UIRoot>(ui);
            Add<UIPanel>(ui);
            UICamera(ui);
            var options = Go("Options");
            // The music loops on the Options object, and the option toggles below call methods on
            // the same Options component.
            Add<AudioSource>(options, a => { a.clip = Clip("SoccerMusic"); a.loop = true; });
            var opts = Add<Options>(options);
            var main = Add<Soccer_MainController>(Go("Soccer_MainController"));
            Add<AudioSource>(main.gameObject);
            // Each of the two targets gets a SoccerTrackableEventHandler pointing at the same
            // controller, matching the pause screen's two messages, with and without a dollar
            // bill.
            foreach (var target in new[] { "DOLLAR", "SoccerPuzzle" })
            {
                var t = Go(target);
                Add<TrackableBehaviour>(t);
                Add<SoccerTrackableEventHandler>(t, h => h.soccerController = main);
            }

            // menu and name entry
            var menu = Go("Menu", ui);
            main.Tutorials = new[] { Label(menu, "Tutorial", "Swipe the ball into the goal!").gameObject };
            StartButton(menu, "WorldCupButton", main, "StartGame_WorldCup");
            StartButton(menu, "MinigameButton", main, "StartGame_Minigame");
            Button(menu, "BackButton", main, "BackToMainMenu");
            // Makes three toggles, all starting off, each calling the Options method named next to
            // it. Only the first one's name differs from its method.
            foreach (var (name, method) in new[] { ("PowerupNotifications", "PowerupNotificationsCheckbox"), ("DisableMusicCheckbox", "DisableMusicCheckbox"), ("FlipControlsCheckbox", "FlipControlsCheckbox") })
                Toggle(menu, name, false, opts, method);
            var names = Go("NameEntry", menu);
            // The single-player input also calls SetPlayer1, so both player-one fields feed one
            // setter while the controller keeps both labels apart.
            main.player1NameLabel = NameInput(names, "Player1Input", main, "SetPlayer1", "Player 1");
            main.player2NameLabel = NameInput(names, "Player2Input", main, "SetPlayer2", "Player 2");
            main.player1NameLabel_Single = NameInput(names, "Player1Input_Single", main, "SetPlayer1", "Player 1");
            // The name-entry button shows the NameEntry panel and passes null as the list to hide.
            main.enterANameButton = ShowHide(menu, "EnterANameButton", new[] { names }, null);

            // HUDs and screens
            main.GameHUD = Go("GameHUD", ui, false);
            var hud = main.MultiGameHUD = Go("MultiGameHUD", ui, false);
            Label(hud, "M_Score");
            Label(hud, "M_Timer");
            // The alarm clock loops a one-second Ring clip, which does not play by itself; the
            // first digit sprite is its child.
            Sprite(Anim(Go("AlarmClock", hud), "Ring", 1f, WrapMode.Loop).gameObject, "Digit0", "clock_0");
            Anim(Go("HUD_Soccerball", hud), "Kick", 0.5f);
            Sprite(hud, "FirePowerup", "fire_plasma");
            Sprite(hud, "IcePowerup", "ice_plasma");
            Notification(hud, "bonusTimeSprite", "fireBallSprite", "iceBallSprite");
            var pause = main.PauseScreen = Go("PauseScreen", ui, false);
            Add<PauseScreen>(pause, p =>
            {
                p.withDollarBill = Label(pause, "WithDollarBill", "Point the camera at the soccer puzzle").gameObject;
                p.noDollarBill = Label(pause, "NoDollarBill", "Point the camera at the puzzle or a dollar bill").gameObject;
            });
            var intermission = main.MultiplayerIntermissionScreen = Go("Intermission", ui, false);
            Label(intermission, "Message", "Player 2, get ready!");
            Button(intermission, "NextPlayerButton", main, "NextPlayer");
            // The World Cup result has one player and only a Name field, so it gets a single label
            // P1Name set into player1Name.
            var win = main.WinScreen = Results(ui, menu, "WinScreen", MultiplayerHighScorePanel.ScreenType.WorldCupWin, 1, "Name");
            main.winnerSprite = Sprite(win, "Winner", "winner").gameObject;
            main.gameoverSprite = Sprite(win, "GameOver", "gameover").gameObject;
            main.homePointsLabel = Label(win, "HomePoints");
            main.awayPointsLabel = Label(win, "AwayPoints");
            var stats = new[] { "Name", "Score", "Powerups", "Accuracy", "Time" };
            // WinScreenMulti1 has ScreenType.SinglePlayer and five labels for one player.
            // WinScreenMulti2 has two players and adds Crown, so it gets twelve fields: ten labels
            // and two crown sprites.
            main.WinScreenMulti1 = Results(ui, menu, "WinScreenMulti1", MultiplayerHighScorePanel.ScreenType.SinglePlayer, 1, stats);
            main.WinScreenMulti2 = Results(ui, menu, "WinScreenMulti2", MultiplayerHighScorePanel.ScreenType.Multiplayer, 2, stats.Concat(new[] { "Crown" }).ToArray());

            // One lightning-strike prefab is shared by the powerup prefabs of both games.
            var strike = Prefab("LightningStrike");
            main.multiplayerGamePrefab = Minigame(strike);
            main.singleplayerGamePrefab = WorldCup(main, strike);
            // The tap-game prefabs are not handed to the main controller; only its SinglePlayer
            // object holds them.
            TapGame();
        }

        /// A start button: calls the controller and hides the menu (the button's HideShow).
        static void StartButton(GameObject menu, string name, MonoBehaviour main, string method)
        {
            // The Call is added to the UIButton that ShowHide's button must carry. If that button
            // has no UIButton, GetComponent returns null and this line throws.
            ShowHide(menu, name, null, new[] { menu }).GetComponent<UIButton>().onClick.Add(Call(main, method));
        }

        static UILabel NameInput(GameObject parent, string name, MonoBehaviour main, string method, string text)
        {
            // The default text and the label start with the same text. On submit the bound call
            // passes this input to the named method, and the label is returned for the controller
            // to keep.
            var input = Add<UIInput>(Go(name, parent), i => i.defaultText = text);
            input.label = Label(input.gameObject, "Label", text);
            input.onSubmit.Add(Bound(main, method, input));
            return input.label;
        }

        static Animation Anim(GameObject go, string clip, float length, WrapMode mode = WrapMode.Once, bool auto = false)
        {
            // The defaults give a clip that plays once and does not start on its own. The clip is
            // stored under the given name for later Play calls.
            var a = Add<Animation>(go, x => x.playAutomatically = auto);
            a.AddClip(new AnimationClip { length = length, wrapMode = mode }, clip);
            return a;
        }

        /// The powerup notification (PowerupHUDAnimation) with a sprite per named field.
        static void Notification(GameObject parent, params string[] sprites)
        {
            var go = Go("PowerupNotification", parent);
            Anim(go, "Pop", 1f);
            var n = Add<PowerupHUDAnimation>(go);
            // Each field name gives a sprite child named without "Sprite". For example,
            // "fireBallSprite" becomes a child "fireBall" using sprite "fireBallSprite", and that
            // child is set into the field fireBallSprite.
            foreach (var s in sprites) Set(n, s, Sprite(go, s.Replace("Sprite", ""), s).gameObject);
        }

        /// A results screen (MultiplayerHighScorePanel) with a label per stat and player, and a way back to the menu.
        static GameObject Results(GameObject ui, GameObject menu, string name, MultiplayerHighScorePanel.ScreenType type, int players, params string[] fields)
        {
            var screen = Go(name, ui, false);
            var panel = Add<MultiplayerHighScorePanel>(screen, p => p.sType = type);
            for (int i = 1; i <= players; i++)
                foreach (var f in fields)
                    Set(panel, "player" + i + f, f == "Crown" ? (object)Sprite(screen, "P" + i + f, "crown") : Label(screen, "P" + i + f));
            // The screen's MenuButton shows the menu and hides this screen.
            ShowHide(screen, "MenuButton", new[] { menu }, new[] { screen });
            return screen;
        }

        static GameObject At(string name, GameObject parent, float x, float y, float z, string tag = "Untagged")
        {
            var go = Go(name, parent);
            go.transform.localPosition = new Vector3(x, y, z);
            // Assigning a tag that is not defined in the project's tag list makes Unity throw, so
            // every tag passed here must exist.
            go.tag = tag;
            return go;
        }

        static BoxCollider Box(GameObject go, float x, float y, float z, bool trigger = false)
        {
            return Add<BoxCollider>(go, c => { c.size = new Vector3(x, y, z); c.isTrigger = trigger; });
        }

        /// The penalty minigame prefab: the controller on the opening animation (whose end event calls
        /// SwitchStates), the goal, the goalie; the ball and powerup prefabs it spawns.
        static GameObject Minigame(GameObject strike)
        {
            var ball = Prefab("Ball");
            // The ball is tagged "Ball" and has no gravity.
            ball.tag = "Ball";
            Add<SphereCollider>(ball);
            Add<Rigidbody>(ball, r => r.useGravity = false);
            Add<MultiplayerBall>(ball, b => { b.fireParticles = Go("Fire", ball); b.iceParticles = Go("Ice", ball); });
            var powerup = Prefab("MultiplayerPowerup");
            Add<SphereCollider>(powerup, c => { c.isTrigger = true; c.radius = 3; });
            Add<MultiplayerPowerup>(powerup, p =>
            {
                p.TimeBonusObject = Go("TimeBonus", powerup);
                p.megaKickObject = Go("MegaKick", powerup);
                p.iceBallObject = Go("IceBall", powerup);
                p.lightingStrikePrefab = strike;
            });

            var level = Prefab("MinigameLevel");
            // The goal trigger at x = 60 is 60 deep in z, so it spans z -30 to 30. The goalie's
            // left and right points at z ±25 lie inside it.
            Box(At("Goal", level, 60, 0, 0, "Goal"), 4, 20, 60, true);
            var keeper = At("Goalie", level, 55, 0, 0, "Goalie");
            Box(keeper, 2, 10, 6);
            // The keeper's guard clip is the only clip in this file set to play automatically.
            Anim(keeper, "portero_guardia_izquierda", 1f, WrapMode.Loop, true);
            Add<SkinnedMeshRenderer>(Go("Body", keeper));
            var goalie = Add<MultiplayerGoalie>(keeper, g =>
            {
                g.frozenParticles = Go("FrozenParticles", keeper);
                g.leftPoint = At("LeftPoint", level, 55, 0, -25).transform;
                g.rightPoint = At("RightPoint", level, 55, 0, 25).transform;
                g.leftDestination = Go("LeftDestination", level).transform;
                g.rightDestination = Go("RightDestination", level).transform;
            });
            var intro = Go("OpeningAnimation", level);
            // At the two-second end of the opening clip, the animation event calls SwitchStates on
            // the scripts of the same object, which holds the MultiplayerController.
            Anim(intro, "OpeningAnimation", 2f).clip.AddEvent(new AnimationEvent { time = 2f, functionName = "SwitchStates" });
            Add<MultiplayerController>(intro, c =>
            {
                // The match starts in PreGame1 with 45 seconds until the next state.
                c.mState = MultiplayerController.MultiplayerState.PreGame1;
                c.timeTillNextState = 45f;
                c.ballPrefab = ball;
                // The ball spawns at x = -30, which is 90 units short of the goal at x = 60.
                c.ballSpawn = At("BallSpawn", level, -30, 0, 0).transform;
                c.goalie = goalie;
                c.powerupPrefab = powerup;
                c.tickTockAudio = Add<AudioSource>(intro);
                c.crowdCheersSound = new AudioClip { name = "CrowdCheers" };
                c.airHornSound = new AudioClip { name = "AirHorn" };
            });
            return level;
        }

        /// The World Cup prefab: the soccer kit's match (stand-in) with two team-1 players and an opponent,
        /// the goals, the team's joystick and the powerup notification; the powerup prefab the kit spawns.
        static GameObject WorldCup(Soccer_MainController main, GameObject strike)
        {
            var powerup = Prefab("Powerup");
            Add<SphereCollider>(powerup, c => { c.isTrigger = true; c.radius = 3; });
            Add<Powerup>(powerup, p =>
            {
                p.lightningSpeedObject = Go("LightningSpeed", powerup);
                p.megaKickObject = Go("MegaKick", powerup);
                p.monsterBallObject = Go("MonsterBall", powerup);
                p.lightingStrikePrefab = strike;
            });

            var level = Prefab("WorldCupLevel");
            var ball = Add<Sphere>(At("Ball", level, 0, 0, 0));
            Add<SphereCollider>(ball.gameObject);
            // The two team-one players flank the centre at z ±10, with the opponent ahead at x =
            // 10. All three get a 2 by 4 by 2 box and a Player_Script.
            var players = new[] { At("Player1", level, -10, 0, -10, "PlayerTeam1"), At("Player2", level, -10, 0, 10, "PlayerTeam1"), At("Opponent1", level, 10, 0, 0, "PlayerTeam2") };
            foreach (var p in players) { Box(p, 2, 4, 2); Add<Player_Script>(p); }
            Add<InGameState_Script>(Go("Match", level), k =>
            {
                k.sphere = ball;
                // Only the two PlayerTeam1 objects go into players; the opponent is left out of
                // this list.
                k.players = players.Take(2).ToArray();
                // The home goal is at x = 50 and the away goal at x = -50. Both are 4 by 10 by 20
                // triggers.
                k.goalHome = Box(At("Goal_Home", level, 50, 0, 0), 4, 10, 20, true).gameObject;
                k.goalAway = Box(At("Goal_Away", level, -50, 0, 0), 4, 10, 20, true).gameObject;
                k.powerupPrefab = powerup;
                k.timeToEnd = 60f;
                k.gameController = main;
            });
            // The joystick sits 20 below the level's origin and loops its hint clip, which does
            // not start on its own.
            var stick = At("Joystick", level, 0, -20, 0);
            Anim(stick, "JoystickHint", 1f, WrapMode.Loop);
            Add<Soccer_Joystick>(stick, j =>
            {
                j.joystickThumb = Sprite(stick, "Thumb", "joystick_thumb").transform;
                j.animationHand = Sprite(stick, "Hand", "hand").gameObject;
            });
            Notification(level, "megaKickSprite", "megaBallSprite", "lightingSpeedSprite");
            return level;
        }

        /// The tap-game prototype (SinglePlayer): a field prefab with allies, enemies, goalies, goals, and a ball.
        static void TapGame()
        {
            var field = Prefab("SoccerField");
            // The ally goal is an empty point with no collider, used only as the enemies' allyGoal
            // target. The enemy goal is a solid 4 by 20 by 4 box tagged Goal.
            var allyGoal = At("AllyGoal", field, 200, 80, -35);
            Box(At("EnemyGoal", field, 200, 80, 35, "Goal"), 4, 20, 4);
            // The allies are on negative z and the enemies on positive z, all at x = 200. Each
            // ally gets a BallHolder child, a 4 by 4 by 4 box and an AllyPlayer; enemies get no
            // box.
            foreach (var a in new[] { At("AllyGoalie", field, 200, 80, -30, "AllyGoalie"), At("Ally1", field, 200, 60, -12, "AllyPlayer"), At("Ally2", field, 200, 100, -5, "AllyPlayer") })
            {
                Go("BallHolder", a);
                Box(a, 4, 4, 4);
                Add<AllyPlayer>(a);
            }
            foreach (var e in new[] { At("EnemyGoalie", field, 200, 80, 30, "EnemyGoalie"), At("Enemy1", field, 200, 60, 10, "EnemyPlayer"), At("Enemy2", field, 200, 100, 10, "EnemyPlayer") })
            {
                Go("BallHolder", e);
                Add<EnemyPlayer>(e, p => p.allyGoal = allyGoal.transform);
            }
            var ball = Prefab("SoccerBall");
            Add<Ball>(ball);
            // SinglePlayer starts with currentlyPlaying set and holds the field and ball prefabs.
            Add<SinglePlayer>(Go("SinglePlayer"), s => { s.soccerFieldPrefab = field; s.soccerBallPrefab = ball; s.currentlyPlaying = true; });
        }
    }
}
