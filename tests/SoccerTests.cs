/*
 * End-to-end tests of the soccer puzzle, each starting a fresh player on the Soccer scene and
 * steering it with text commands before reading state from singletons and UI labels. The minigame
 * tests share one path: names typed first, the tracker found, the minigame button tapped, then
 * kicks, hits and waits move the round clock. Most timings lean on a round of 45 seconds, which
 * the two-player test shows by ending a turn after a 45-second wait. State that must outlive a
 * run, such as high scores, is checked with Restart on the same data folder.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SoccerTests
    {
        /// <summary>
        /// Looks the object up by path and fails through Player.Find when it is missing, so a null
        /// here points to the component, not the object.
        /// </summary>
        static T Get<T>(string name) { return Scene.Find(name).GetComponent<T>(); }
        /// <summary>
        /// Only finds non-public instance methods without parameters; a public or static method
        /// yields null from GetMethod and then a NullReferenceException at Invoke.
        /// </summary>
        static void Call(object o, string method) { o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null); }
        /// <summary>
        /// Read again on every use, so after Restart it returns the controller of the new scene
        /// rather than the one held before.
        /// </summary>
        static Soccer_MainController Main { get { return Soccer_MainController.instance; } }

        /// The minigame started on the soccer puzzle, past its opening animation.
        static Scene Minigame(params string[] names)
        {
            // Each name command runs before the minigame opens, since the player count is fixed
            // from the name fields when the round starts.
            var s = new Scene("Soccer");
            foreach (var n in names) s.Do(n);
            // The 2.5-second wait covers the opening animation; the ball can only be dragged once
            // the state has reached a turn.
            return s.Do("track SoccerPuzzle found", "tap MinigameButton", "wait 2.5");
        }

        /// <summary>
        /// Names are stored upper-cased, and typing a blank name or the default text itself counts
        /// as no name: 2 players become 1, then 0, and the enter-a-name button comes back only at
        /// 0.
        /// </summary>
        [Fact]
        public void NamesAreUpperCasedAndAnEmptyNameResetsIt()
        {
            // Typing Player 1 as a literal below gives 0 players, so the default text is compared,
            // not just emptiness.
            var s = new Scene("Soccer").Do("type Player1Input alice", "type Player2Input bob");
            Assert.Equal(("ALICE", "BOB", 2), (Main.player1Name, Main.player2Name, Main.numPlayers));
            Assert.False(Scene.Active("EnterANameButton"));
            s.Do("type Player2Input");
            Assert.Equal(("Player 2", 1), (Main.player2Name, Main.numPlayers));
            Assert.Equal("Player 2", Scene.Text("Player2Input/Label"));
            s.Do("type Player1Input Player 1");
            Assert.Equal(0, Main.numPlayers);
            Assert.True(Scene.Active("EnterANameButton"));
        }

        /// <summary>
        /// One goal from two kicks gives score 1 and 50% accuracy; the time label reads 00:45, the
        /// full round.
        /// </summary>
        [Fact]
        public void OnePlayerKicksScoresAndGetsAResultWithARecord()
        {
            var s = Minigame("type Player1Input alice");
            Assert.Equal(MultiplayerController.MultiplayerState.Player1Turn, MultiplayerController.instance.mState);
            s.Do("drag Ball(Clone) 0 200");
            Assert.True(Scene.Find("Ball(Clone)").GetComponent<Rigidbody>().velocity.x > 0);
            // The hit marks a goal; the sideways drag kicks wide, so the kick count is 2 and the
            // goal count stays 1.
            s.Do("hit Ball(Clone) Goal", "wait 1.5", "drag Ball(Clone) 200 0", "wait 1.5"); // the second kick goes wide
            Assert.Equal("Score: 1", Scene.Text("M_Score"));
            // After about 40 seconds of the round, the timer label takes a red color tag and the
            // alarm clock starts its animation.
            s.Do("wait 37");
            Assert.StartsWith("[ff0000]", Scene.Text("M_Timer"));
            Assert.True(Get<Animation>("AlarmClock").isPlaying);
            s.Do("wait 8");
            Assert.True(Scene.Active("WinScreenMulti1"));
            Assert.Equal(("Great job, ALICE!", "1", "50%", "00:45"), (Scene.Text("P1Name"), Scene.Text("P1Score"), Scene.Text("P1Accuracy"), Scene.Text("P1Time")));
            // The record saved at the end of the round is read back into the old best fields on
            // the next start.
            s.Restart("Soccer");
            Assert.Equal((1f, "ALICE", 50f), (Main.oldPlayerBestScore, Main.playerBestScoreName, Main.oldPlayerBestAccuracy));
        }

        [Fact]
        public void PowerupsGiveTimeAFireballAndIceBallsThatFreezeTheGoalie()
        {
            // Seed 1 makes the first powerup a time bonus; another seed can place or type it
            // differently and break the asserts.
            Random.InitState(1); // powerups spawn at random places, and a kick that flies through one collects it
            var s = Minigame().Do("wait 5");
            Assert.Equal(MultiplayerPowerup.PowerupType.TimeBonus, Get<MultiplayerPowerup>("MultiplayerPowerup(Clone)").powerupType);
            s.Do("hit Ball(Clone) MultiplayerPowerup(Clone)");
            var mc = MultiplayerController.instance;
            // The bonus raises the turn time to 50 and the remaining clock with it: 5 of 45
            // seconds are gone, so without it about 40 would be left, and above 44 proves roughly
            // 5 were added.
            Assert.Equal((50f, 1f), (mc.player1Time, mc.player1Powerups));
            Assert.True(mc.timeTillNextState > 44);
            Assert.False(Scene.Active("MultiplayerPowerup(Clone)"));

            // Added by hand because the seed fixes only the first powerup.
            mc.AddPowerup("Mega");
            s.Do("drag Ball(Clone) 0 200");
            Assert.True(Scene.Active("Ball(Clone)/Fire") && Scene.Active("FirePowerup"));
            // The fire indicator is gone five seconds after the kick.
            s.Do("wait 5");
            Assert.False(Scene.Active("FirePowerup"));

            // The ice powerup lasts three kicks: the indicator is still shown before each of them
            // and gone after the third.
            mc.AddPowerup("Ice");
            for (int i = 0; i < 3; i++)
            {
                Assert.True(Scene.Active("IcePowerup"));
                s.Do("wait 1.5", "drag Ball(Clone) 0 200");
                Assert.True(Scene.Active("Ball(Clone)/Ice"));
            }
            Assert.False(Scene.Active("IcePowerup"));
            s.Do("hit Ball(Clone) Goalie");
            Assert.True(mc.goalie.isFrozen);
        }

        [Fact]
        public void TwoPlayersPlayTwoRoundsWithAnIntermissionAndGetCrowns()
        {
            // Alice scores with her single kick; the 45-second wait ends her turn and opens the
            // intermission instead of the result.
            var s = Minigame("type Player1Input alice", "type Player2Input bob").Do("drag Ball(Clone) 0 200", "hit Ball(Clone) Goal", "wait 45");
            Assert.True(Scene.Active("Intermission"));
            Assert.Equal(MultiplayerController.MultiplayerState.Intermission, MultiplayerController.instance.mState);
            // The next-player button leads through PreRound2, which takes about 1.5 seconds before
            // Bob's turn.
            s.Do("tap NextPlayerButton", "wait 1");
            Assert.Equal(MultiplayerController.MultiplayerState.PreRound2, MultiplayerController.instance.mState);
            s.Do("wait 1.5");
            Assert.Equal(MultiplayerController.MultiplayerState.Player2Turn, MultiplayerController.instance.mState);
            s.Do("wait 45");
            Assert.True(Scene.Active("WinScreenMulti2"));
            // Alice scores 1 from 1 kick, so 100%; Bob never kicks, so 0 and 0%; only the higher
            // score gets a crown.
            Assert.Equal(("ALICE", "1", "100%", "BOB", "0", "0%"), (Scene.Text("P1Name"), Scene.Text("P1Score"), Scene.Text("P1Accuracy"), Scene.Text("P2Name"), Scene.Text("P2Score"), Scene.Text("P2Accuracy")));
            Assert.True(Get<UISprite>("P1Crown").enabled);
            Assert.False(Get<UISprite>("P2Crown").enabled);
        }

        [Fact]
        public void WorldCupPlaysWithTheJoystickAndPowerupsAndEndsWithTheScores()
        {
            // Notifications are switched on first, as the test further down shows they stay hidden
            // by default; touching the ball with Player1 starts the match.
            var s = new Scene("Soccer").Do("toggle PowerupNotifications on", "track SoccerPuzzle found", "tap WorldCupButton", "hit Ball Player1");
            var stick = Get<Soccer_Joystick>("Joystick");
            float furthest = 0;
            // The thumb is watched during the drag because it may move back when the drag ends; a
            // 200-pixel drag must stop at 50.
            FingerGestures.OnFingerDragMove += (f, p, d) => furthest = Mathf.Max(furthest, stick.joystickThumb.localPosition.x);
            s.Do("drag Joystick 200 0");
            Assert.Equal(50f, furthest);
            Assert.Equal(Color.green, stick.joystickThumb.GetComponent<UISprite>().color);
            // After ten seconds a powerup is on the field and the joystick shows its hand hint.
            s.Do("wait 10");
            Assert.True(Scene.Active("Joystick/Hand"));
            var type = Get<Powerup>("Powerup(Clone)").powerupType;
            s.Do("hit Powerup(Clone) Player1");
            // The powerup type is random, so the expected notification sprite is picked from it.
            var sprite = type == Powerup.PowerupType.LightningSpeed ? "lightingSpeed" : type == Powerup.PowerupType.MegaKick ? "megaKick" : "megaBall";
            Assert.True(Scene.Active("PowerupNotification/" + sprite));
            // Collecting resets the spawn timer to 10; precision 1 compares after rounding to one
            // decimal place.
            Assert.Equal(10f, InGameState_Script.instance.nextPowerupTimer, 1);

            // Two away goals and one home goal give Away 2 and Home 1; the 50-second wait lets the
            // match time run out.
            s.Do("hit Ball Goal_Away", "hit Ball Goal_Home", "hit Ball Goal_Away", "wait 50");
            Assert.True(Scene.Active("WinScreen/GameOver"));
            Assert.False(Scene.Active("WinScreen/Winner"));
            Assert.Equal(("1", "2"), (Scene.Text("HomePoints"), Scene.Text("AwayPoints")));
        }

        [Fact]
        public void TheMenusDisableMusicCheckboxStopsAndRestartsTheMusic()
        {
            // One frame lets the music start before its state is read.
            var s = new Scene("Soccer").Do("frames 1");
            var music = Options.instance.GetComponent<AudioSource>();
            Assert.True(music.isPlaying);
            s.Do("toggle DisableMusicCheckbox on");
            Assert.False(music.isPlaying);
            s.Do("toggle DisableMusicCheckbox off");
            Assert.True(music.isPlaying);
        }

        [Fact]
        public void PowerupNotificationsStayHiddenWhenTheOptionIsOff()
        {
            // The option is never turned on here, so picking up a powerup must show no
            // notification sprite in the scene dump.
            var s = new Scene("Soccer").Do("track SoccerPuzzle found", "tap WorldCupButton", "wait 10", "hit Powerup(Clone) Player2");
            // The pickup itself still resets the spawn timer to 10, so only the notification is
            // suppressed.
            Assert.Equal(10f, InGameState_Script.instance.nextPowerupTimer, 1);
            Assert.DoesNotContain("sprite mega", s.Show());
            Assert.DoesNotContain("sprite lighting", s.Show());
        }

        [Fact]
        public void LosingTheTrackerPausesTheMinigameClockAndFindingItPlays()
        {
            var s = Minigame().Do("track SoccerPuzzle lost");
            Assert.True(Scene.Active("PauseScreen"));
            // While paused the clock must stay exactly where it was, so the value is compared
            // unchanged after 2 seconds.
            float left = MultiplayerController.instance.timeTillNextState;
            s.Do("wait 2");
            Assert.Equal(left, MultiplayerController.instance.timeTillNextState);
            s.Do("track SoccerPuzzle found", "wait 2");
            Assert.False(Scene.Active("PauseScreen"));
            // Two seconds after the target is found again, more than one second must have gone off
            // the clock.
            Assert.True(MultiplayerController.instance.timeTillNextState < left - 1);
        }

        [Fact]
        public void TheDollarTargetIsRefusedInTheWorldCup()
        {
            // The World Cup starts paused until a target is tracked; DOLLAR does not count as its
            // target.
            var s = new Scene("Soccer").Do("tap WorldCupButton");
            Assert.True(Scene.Active("PauseScreen"));
            s.Do("track DOLLAR found");
            Assert.True(Scene.Active("PauseScreen"));
            s.Do("track SoccerPuzzle found");
            Assert.False(Scene.Active("PauseScreen"));
        }

        [Fact]
        public void TheTapGamePassesShootsScoresAndEndsAtTenPoints()
        {
            // Touching an ally passes the ball to it; after 2 seconds the ally has it under player
            // control and the goalie no longer does.
            var s = new Scene("Soccer").Do("touch Ally1", "wait 2");
            Assert.True(Get<AllyPlayer>("Ally1").hasBall && Get<AllyPlayer>("Ally1").playerControlled);
            Assert.False(Get<AllyPlayer>("AllyGoalie").hasBall);
            // Touching the enemy goal shoots; 3.5 seconds is long enough for the goal to count and
            // play to switch to defending.
            s.Do("touch EnemyGoal", "wait 3.5");
            Assert.Equal(1, SinglePlayer.instance.playerScore);
            Assert.Equal(SinglePlayer.PlayState.Defending, SinglePlayer.instance.cState);
            // Each loop lets the enemy score in 6 seconds, then shoots again: 1 goal before the
            // loop plus 9 in it makes 10, which ends the game.
            for (int i = 1; i < 10; i++)
            {
                s.Do("wait 6");
                Assert.Equal((i, SinglePlayer.PlayState.Attacking), (SinglePlayer.instance.enemyScore, SinglePlayer.instance.cState));
                s.Do("touch EnemyGoal", "wait 3.5");
            }
            // At ten points the score is reset to 0 and the field is removed.
            Assert.Equal(0, SinglePlayer.instance.playerScore);
            Assert.False(Scene.Active("SoccerField(Clone)"));
        }

        [Fact]
        public void TheTapGameStopsWhenItsTimeRunsOutDuringAPass()
        {
            var s = new Scene("Soccer").Do("frames 1");
            // Set after the first frame, so the game has already read its other settings.
            SinglePlayer.instance.maxGameTimeSeconds = 3;
            // The touch comes at 2 seconds, and 2 seconds later the 3-second limit has passed
            // while the ball is still in flight.
            s.Do("wait 2", "touch Ally1", "wait 2"); // the pass lands after the time is up
            Assert.False(Scene.Active("SoccerField(Clone)"));
            s.Do("wait 1");
            // One second after the end the game time is 0, so it is not counting on after the pass
            // arrives.
            Assert.Equal(0f, SinglePlayer.instance.gameTime);
        }

        [Fact]
        public void BackGoesToTheMainMenu()
        {
            new Scene("Soccer").Do("tap BackButton");
            Assert.Equal("Main", Application.loadedLevelName);
            Assert.True(Scene.Active("PlayButton"));
        }

        [Fact]
        public void HighScoreRecordsKeepTheBestAndItsName()
        {
            // The scene is started first so Main exists; the fields are set by hand and the
            // private check is run twice.
            var s = new Scene("Soccer");
            Main.player1Name = "ALICE";
            Main.player1BestScore = Main.singlePlayerBestScore = 3;
            // The first check records 3 as both the single-player and the multiplayer best, under
            // ALICE.
            Call(Main, "CheckHighScores");
            Main.player2Name = "BOB";
            Main.player2BestScore = 2;
            Main.player2BestAccuracy = 80;
            // Bob's score 2 is below 3, so the best score keeps ALICE, while his 80% accuracy
            // becomes the best accuracy under BOB.
            Call(Main, "CheckHighScores");
            s.Restart("Soccer");
            Assert.Equal((3f, "ALICE"), (Main.oldSinglePlayerBestScore, Main.singlePlayerBestScoreName));
            Assert.Equal((3f, "ALICE", 80f, "BOB"), (Main.oldPlayerBestScore, Main.playerBestScoreName, Main.oldPlayerBestAccuracy, Main.playerBestAccuracyName));
        }
    }
}
