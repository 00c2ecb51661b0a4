/*
 * Tests the Insects game through its controller singleton. Open builds the scene with a fixed
 * random seed, Playing takes it past the first tutorial into live play, and Spawn adds a bug as
 * the spawner would. The tests check that each bug dies only by its own gesture and that the score
 * is kills times the difficulty factor. They also cover the food wearing down to a loss, bosses
 * every fifteen kills, the four tutorials, the wave table and the menu. Some tests set bugsSmashed
 * directly to reach a wave without playing it.
 */
using System.Linq;
using StandInPlayer;
using UnityEngine;
using Xunit;
using State = Insects_MainController.GameState;

namespace Tests
{
    public class InsectsTests
    {
        static Insects_MainController Main { get { return Insects_MainController.instance; } }
        /// <summary>
        /// This is the raw kill count; the Score label shows it multiplied by the difficulty
        /// factor.
        /// </summary>
        static int Kills { get { return Main.bugsSmashed; } }

        /// The Insects scene opened directly, with the bugs' places on the ring drawn the same each time.
        static Scene Open()
        {
            var s = new Scene("Insects");
            // The seed is set after the scene is built, so the bugs' draws that follow come out
            // the same in every run.
            Random.InitState(3);
            return s;
        }

        /// Started at a difficulty on the table and past the first tutorial: bugs are coming.
        static Scene Playing(string difficulty = "0")
        {
            // "frames 3" lets the start screen's play lead into play; after 0.5 seconds the first
            // tutorial is touched away, and 3.1 seconds later the first FireAnt is out.
            return Open().Do("slide DifficultySlider " + difficulty, "tap PlayButton", "track ImageTarget found", "frames 3", "wait 0.5", "touch Tutorial0", "wait 3.1");
        }

        /// A bug as the wave spawner makes it (bugTypes: ant, spider, mosquito, three bosses, ally), placed by its Start.
        static GameObject Spawn(Scene s, int type)
        {
            var bug = (GameObject)Object.Instantiate(Main.bugTypes[type]);
            // Added to knownBugs because the controller counts and handles bugs through that list,
            // as its own spawner's bugs are.
            Main.knownBugs.Add(bug);
            s.Do("frames 1");
            return bug;
        }

        [Fact]
        public void TargetFoundStartsPlayLostPausesFoundResumes()
        {
            var s = Open().Do("tap PlayButton", "frames 1");
            Assert.True(Scene.Active("PauseScreen"));
            s.Do("track ImageTarget found", "frames 2");
            Assert.Equal(State.Play, Main.cState);
            Assert.True(Scene.Active("PlayScreen"));
            // The ant is killed first; then the target is lost and pause shows, and the 2.1
            // seconds of waiting must add no bugs.
            s.Do("wait 0.5", "touch Tutorial0", "wait 3.1", "touch FireAnt(Clone)", "track ImageTarget lost", "frames 1");
            Assert.True(Scene.Active("PauseScreen"));
            int bugs = Main.knownBugs.Count;
            s.Do("wait 2.1");
            Assert.Equal(bugs, Main.knownBugs.Count);
            s.Do("track ImageTarget found", "frames 2");
            Assert.Equal(State.Play, Main.cState);
            Assert.Equal(1, Kills);
        }

        [Fact]
        public void EachBugDiesOnlyByItsGestureAndTheScoreCountsKillsTimesTheFactor()
        {
            // At 0.5 (Normal, factor 2) one tapped ant shows a score of 2.
            var s = Playing("0.5").Do("touch FireAnt(Clone)");
            Assert.Equal("2", Scene.Text("Score"));
            // The ant is already dead, so dragging and pinching it add no kills.
            s.Do("wait 1", "drag FireAnt(Clone) 5 0", "pinch 10");
            Spawn(s, 1);
            // A spider is not killed by a tap (the count stays 1) but is killed by a drag, making
            // two kills times 2, a score of 4.
            s.Do("touch Spider(Clone)");
            Assert.Equal(1, Kills);
            s.Do("drag Spider(Clone) 5 0");
            Assert.Equal("4", Scene.Text("Score"));
            var mosquito = Spawn(s, 2);
            // Lifted to y = 4 so that it hangs over the food where the pinch lands.
            mosquito.transform.position = new Vector3(0, 4, 0);
            s.Do("pinch 10"); // it hovers over the food at the table's centre, where the pinch lands
            Assert.Equal(3, Kills);
            Assert.True(mosquito.GetComponentInChildren<Animation>().IsPlaying("mosquito_death"));
        }

        [Fact]
        public void BugsAtTheFoodEatItUpThenTheLoseScreenAndTheHighScoreOutliveARestart()
        {
            var s = Playing("0.5").Do("touch FireAnt(Clone)", "wait 1", "hit FireAnt(Clone) FoodObject");
            // One bite leaves 0.96 of the food, so each bite takes 0.04 and 25 bites reach 0 (1 −
            // 25 × 0.04); float rounding allows a 26th.
            Assert.Equal(0.96f, Main.foodDurabilityBar.fillAmount, 3);
            int hits = 1;
            while (Main.cState != State.Lose && hits < 30) { s.Do("hit FireAnt(Clone) FoodObject"); hits++; }
            Assert.InRange(hits, 25, 26);
            s.Do("frames 1");
            // The one kill at factor 2 shows as 2 on both labels and is saved as the high score.
            Assert.Equal("2", Scene.Text("BugsKilled"));
            Assert.Equal("2", Scene.Text("MostBugsKilled"));
            Assert.Equal(2, PlayerPrefs.GetInt("highScore"));
            s.Do("wait 2", "touch TapToContinue", "frames 1");
            Assert.True(Scene.Active("StartScreen"));
            // Restart keeps PlayerPrefs, so the new start screen shows the saved score.
            s.Restart("Insects");
            Assert.Equal("HIGH SCORE: 2", Scene.Text("HighScore"));
        }

        [Fact]
        public void ARoundLeftAloneIsLostToTheBugsThatWalkOntoTheFood()
        {
            // After 90 seconds with nothing else touched, the bugs have reached the food and the
            // round is lost; the one earlier kill still saves a score of 2.
            Playing("0.5").Do("touch FireAnt(Clone)", "wait 90");
            Assert.True(Scene.Active("LoseScreen"));
            Assert.Equal(2, PlayerPrefs.GetInt("highScore"));
        }

        [Fact]
        public void TheFifteenthKillBringsABossWithLifeWhoseKillAdvancesTheFruit()
        {
            var s = Playing();
            // Set to 14 so that the next kill is the fifteenth and brings a boss.
            Main.bugsSmashed = 14;
            s.Do("touch FireAnt(Clone)", "frames 1");
            var boss = Scene.Find("BossAnt(Clone)").GetComponent<BugController>();
            s.Do("touch BossAnt(Clone)");
            // One tap leaves the boss at 19 of 20 life, and its bar's y scale is 19 / 20 = 0.95.
            Assert.Equal(19, boss.life);
            Assert.Equal(0.95f, boss.healthBar.transform.localScale.y, 3);
            Assert.Equal(0, Main.currentFruit);
            // The remaining 19 taps kill it; the fruit moves on to index 1 and Melon0 appears.
            for (int i = 0; i < 19; i++) s.Do("touch BossAnt(Clone)");
            Assert.Equal(1, Main.currentFruit);
            Assert.True(Scene.Active("Melon0(Clone)"));
        }

        [Fact]
        public void TheStartScreensMusicSliderSetsTheBossMusicsVolume()
        {
            var s = Open().Do("slide MusicSlider 0.4", "tap PlayButton", "track ImageTarget found", "frames 3", "wait 0.5", "touch Tutorial0", "wait 3.1");
            // One kill past 14 brings a boss as above; its music then plays at the 0.4 set on the
            // start screen.
            Main.bugsSmashed = 14;
            s.Do("touch FireAnt(Clone)", "wait 2");
            var music = Scene.Find("BossMusic").GetComponent<AudioSource>();
            Assert.True(music.isPlaying);
            Assert.Equal(0.4f, music.volume, 3);
        }

        [Fact]
        public void TheDifficultySliderSetsTheDifficultyItsDescriptionAndScoreFactor()
        {
            var s = Open();
            // With 3 kills the label reads 3 × factor: 12 on Hard, 6 on Normal, 3 on Easy.
            Main.bugsSmashed = 3;
            foreach (var (value, difficulty, factor, description) in new[] { ("1", "Hard", 4, "-4x points!"), ("0.5", "Normal", 2, "-Double points!"), ("0", "Easy", 1, "-Tap all bugs") })
            {
                s.Do("slide DifficultySlider " + value);
                Assert.Equal(difficulty, Main.currentDifficulty.ToString());
                Assert.EndsWith(difficulty, Scene.Text("DifficultyTitle"));
                Assert.StartsWith(description, Scene.Text("DifficultyDescription"));
                Assert.Equal("" + 3 * factor, Main.bugsSmashedLabel.text);
            }
        }

        [Fact]
        public void EachTutorialWaitsForItsGestureThenPlayResumes()
        {
            var s = Open().Do("tap PlayButton", "track ImageTarget found", "frames 3");
            int tutorial = 0;
            // Kill counts 0, 16, 31 and 46 bring tutorials 0 to 3, each paired with a gesture that
            // must not close it and the one that must.
            foreach (var (kills, wrong, right) in new[] { (0, "pinch 10", "touch Tutorial0"), (16, "touch Tutorial1", "drag Tutorial1 50 0"),
                (31, "touch Tutorial2", "pinch 10"), (46, "drag Tutorial3 50 0", "touch Tutorial3") })
            {
                Main.bugsSmashed = kills;
                // After the wrong gesture the tutorial is still showing and no bugs have spawned.
                s.Do("frames 1", "wait 3.1", wrong, "wait 3.1");
                Assert.Equal(tutorial, Main.activeTut);
                Assert.True(Scene.Active("Tutorial" + tutorial));
                Assert.Empty(Main.knownBugs);
                s.Do(right, "wait 3.1");
                // The post-increment checks this tutorial and then moves the count on to the next
                // one.
                Assert.False(Scene.Active("Tutorial" + tutorial++));
                Assert.NotEmpty(Main.knownBugs);
            }
        }

        [Fact]
        public void TheWaveTableSpawnsEachWavesBugABossAtEachFifteenAndSkipsAfterAMosquito()
        {
            Playing();
            // Kill count 31 comes last, so the final spawn is a Mosquito; the SpawnBug after the
            // loop must then add nothing.
            foreach (var (kills, bug) in new[] { (0, "FireAnt"), (15, "BossAnt"), (16, "Spider"), (30, "BossSpider"), (45, "BossMosquito"), (31, "Mosquito") })
            {
                // Clears the controller's activeBossBug each round so that the last boss spawned
                // here does not stand in the way of the next spawn.
                Kit.Set(Main, "activeBossBug", null);
                Main.bugsSmashed = kills;
                Main.SpawnBug();
                Assert.Equal(bug + "(Clone)", Main.knownBugs.Last().name);
            }
            int count = Main.knownBugs.Count;
            Main.SpawnBug();
            Assert.Equal(count, Main.knownBugs.Count);
        }

        [Theory]
        [InlineData("0.5", "SmashBug,-,-", "-,SliceBug,-", "-,-,PinchBug")]
        [InlineData("0", "SmashBug,SliceBug,-", "SmashBug,SliceBug,-", "SmashBug,SliceBug,PinchBug")]
        public void BugsAcceptTheirGesturesAndOnEasyEveryBugATapOrASlice(string difficulty, params string[] accepted)
        {
            var s = Playing(difficulty);
            for (int type = 0; type < 3; type++)
                foreach (var gesture in new[] { "SmashBug", "SliceBug", "PinchBug" })
                {
                    int before = Kills;
                    Spawn(s, type).SendMessage(gesture);
                    // Kills must go up exactly when the gesture is in that type's list.
                    Assert.Equal(accepted[type].Split(',').Contains(gesture), Kills > before);
                }
        }

        [Fact]
        public void HittingTheAllyCostsAQuarterOfTheFood()
        {
            var s = Playing();
            // Type 6 is the ally; touching it costs a quarter of the food, leaving 0.75.
            Spawn(s, 6);
            s.Do("touch Ally(Clone)");
            Assert.Equal(0.75f, Main.foodDurability, 3);
        }

        [Fact]
        public void BackToMainMenuOpensTheMainMenu()
        {
            // The start screen's MenuButton loads the Main scene.
            Open().Do("tap MenuButton", "frames 1");
            Assert.Equal("Main", Application.loadedLevelName);
        }
    }
}
