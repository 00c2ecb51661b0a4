/*
 * Tests the Basketball scene by feeding the console player's command strings (type, tap, track,
 * hit, wait, frames) through Scene.Do and then checking the controller singleton, which objects
 * are active, label texts and PlayerPrefs. Tutorial plays the three stage scripts to the
 * tutorial's win screen, and LevelEight builds on it to chain winning rounds up to the monster
 * level. Each test builds a new Scene first, and its commands run in the order given, so a later
 * command sees the state left by the earlier ones.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BasketballTests
    {
        /// <summary>
        /// Reads the static instance on every use, so it gives the controller of the most recently
        /// built Scene and only means something after one has been made.
        /// </summary>
        static Basketball_MainController Game { get { return Basketball_MainController.instance; } }
        /// <summary>
        /// Reads whether the UISprite component is enabled, not whether its object is active, so it
        /// reports the stamp and X sprites that the game shows and hides this way.
        /// </summary>
        static bool Shown(string sprite) { return Scene.Find(sprite).GetComponent<UISprite>().enabled; }

        /// The tutorial's three stages: three baskets, then each of the four hoops, then the three hidden ones.
        static readonly string[][] Stages =
        {
            new[] { "hit Ball1 Hoop1", "hit Ball2 Hoop1", "hit Ball3 Hoop1", "wait 2.5" },
            new[] { "hit Ball4 Hoop1", "hit Ball5 Hoop2", "hit Ball6 Hoop3", "hit Ball7 Hoop4", "wait 2.5" },
            new[] { "hit TrashCan Ball8", "hit Ball8 Hoop5", "hit Ball9 Hoop6", "hit Ball10 Hoop7", "wait 2.5" },
        };

        /// A player (or solo play) with the court in view plays the tutorial to its win screen.
        static Scene Tutorial(Scene s, string name = null)
        {
            // A typed name registers a player, and as
            // PlayerNamesRegisterAndTheStartButtonsFollowTheCount shows, that swaps SoloPlayButton
            // for StartButton; hence the choice of button on the next line.
            if (name != null) s.Do("type Player1Name " + name);
            // The target is found before the start tap, so play begins at once instead of stopping
            // on the pause screen.
            s.Do("track ImageTarget found", name != null ? "tap StartButton" : "tap SoloPlayButton");
            // Each stage ends with "wait 2.5", which gives the game time to switch stages before
            // the next stage's hits arrive.
            foreach (var stage in Stages) s.Do(stage);
            return s;
        }

        [Fact]
        public void TheMusicToggleKeepsTheGamesMusicOff()
        {
            // The music is toggled off before play starts; two seconds into play the clip is set
            // but still not playing.
            var s = new Scene("Basketball").Do("frames 1", "toggle MusicToggle off", "track ImageTarget found", "tap SoloPlayButton", "wait 2");
            var music = Game.GetComponent<AudioSource>();
            Assert.Equal("BasketballMusic", music.clip.name);
            Assert.False(music.isPlaying);
        }

        [Fact]
        public void TheTargetFoundPlaysLostPausesAndFoundPlaysAgain()
        {
            // Starting without the image target in view opens the pause screen, not play.
            var s = new Scene("Basketball").Do("tap SoloPlayButton");
            Assert.True(Scene.Active("PauseScreen"));
            s.Do("track ImageTarget found");
            Assert.False(Scene.Active("PauseScreen"));
            Assert.Equal(Basketball_MainController.GameState.Play, Game.cState);
            s.Do("track ImageTarget lost");
            Assert.True(Scene.Active("PauseScreen"));
            Assert.Equal(Basketball_MainController.GameState.Pause, Game.cState);
            s.Do("track ImageTarget found");
            Assert.False(Scene.Active("PauseScreen"));
            Assert.Equal(Basketball_MainController.GameState.Play, Game.cState);
        }

        [Fact]
        public void PlayerNamesRegisterAndTheStartButtonsFollowTheCount()
        {
            var s = new Scene("Basketball");
            Assert.True(Scene.Active("CoverStartButton"));
            s.Do("type Player1Name Ann");
            Assert.False(Scene.Active("CoverStartButton"));
            Assert.True(Scene.Active("SoloPlayButton"));
            Assert.Equal("Ann", Game.activePlayer.playerName);
            s.Do("type Player2Name Bob");
            Assert.False(Scene.Active("SoloPlayButton"));
        }

        [Fact]
        public void TheTourStartsTheTutorialWhoseStagesAdvanceOnTheirHoops()
        {
            var s = new Scene("Basketball").Do("type Player1Name Ann", "track ImageTarget found", "tap StartButton");
            Assert.Equal("Level00", Game.currentLevel.name);
            // The help text is checked before each stage's hits, so index i is the text shown
            // while stage i is running.
            var help = new[] { "Make 3 hoops to move on!", "Make all 4 baskets at least once to move on!", "Let's go a little more urban!\nHit the objects to reveal hidden hoops!" };
            for (int i = 0; i < Stages.Length; i++)
            {
                Assert.Equal(help[i], Scene.Text("HelpText"));
                s.Do(Stages[i]);
            }
            Assert.True(Scene.Active("WinScreen"));
            // The tutorial's record of 95000 and its holder's name are saved when the win screen
            // appears.
            Assert.Equal(95000, PlayerPrefs.GetInt("Level00HighScore"));
            Assert.Equal("Ann", PlayerPrefs.GetString("Level00HighScorePlayer"));
        }

        [Fact]
        public void AHoopScoredTwiceInTheSecondStageCountsOnce()
        {
            var s = new Scene("Basketball").Do("tap SoloPlayButton", "track ImageTarget found").Do(Stages[0]);
            // Ball5 scores Hoop1 a second time, so after these four baskets only three different
            // hoops count and the stage does not end.
            s.Do("hit Ball4 Hoop1", "hit Ball5 Hoop1", "hit Ball6 Hoop2", "hit Ball7 Hoop3", "wait 1");
            Assert.Equal("45000", Scene.Text("Score"));
            // Hoop4 is the fourth different hoop: its ShotX4 stamp shows after one second, and 1.5
            // seconds later the third stage's help text has replaced the second's.
            s.Do("hit Ball8 Hoop4", "wait 1");
            Assert.True(Shown("ShotX4"));
            s.Do("wait 1.5");
            Assert.StartsWith("Let's go a little more urban!", Scene.Text("HelpText"));
        }

        [Fact]
        public void ALevelCountsItsHoopsScoresEachOnceAndItsLastHoopEndsIt()
        {
            var s = Tutorial(new Scene("Basketball")).Do("tap NextRoundButton");
            Assert.Equal("Find and score 3 hoops to move on!", Scene.Text("HelpText"));
            // One basket in Level01 scores 5000 and shows the first stamp.
            s.Do("hit Ball1 Hoop1", "wait 1");
            Assert.Equal("5000", Scene.Text("Score"));
            Assert.True(Shown("ShotX1"));
            // A second basket in the same hoop leaves the score at 5000.
            s.Do("hit Ball2 Hoop1");
            Assert.Equal("5000", Scene.Text("Score"));
            // The crate is hit before Hoop3, just as the tutorial's third stage hits TrashCan
            // before Hoop5. Hoop3 is then the third different hoop, and the win screen follows
            // with no wait.
            s.Do("hit Ball3 Crate", "hit Ball3 Hoop3", "hit Ball4 Hoop2");
            Assert.True(Scene.Active("WinScreen"));
            Assert.Equal(30000, PlayerPrefs.GetInt("Level01HighScore"));
            Assert.Equal("Player1", PlayerPrefs.GetString("Level01HighScorePlayer"));
            // maxLevelBeaten rises from 1 after the tutorial (see
            // ALowerScoreKeepsTheLevelsRecordAndItsHolder) to 2 after Level01, one more than the
            // number of the level just beaten.
            Assert.Equal(2, PlayerPrefs.GetInt("maxLevelBeaten"));
            s.Do("tap NextRoundButton");
            Assert.Equal("Level02", Game.currentLevel.name);
            Assert.Equal("Find and score 1 hoops to move on!", Scene.Text("HelpText"));
        }

        [Fact]
        public void ALowerScoreKeepsTheLevelsRecordAndItsHolder()
        {
            var s = new Scene("Basketball");
            PlayerPrefs.SetInt("Level00HighScore", 140000);
            PlayerPrefs.SetString("Level00HighScorePlayer", "Ann");
            Tutorial(s, "Bob");
            Assert.True(Scene.Active("WinScreen"));
            // All three prefs are compared as one tuple: the lower score keeps Ann's 140000, but
            // maxLevelBeaten still becomes 1 because the tutorial was won.
            Assert.Equal((140000, "Ann", 1), (PlayerPrefs.GetInt("Level00HighScore"), PlayerPrefs.GetString("Level00HighScorePlayer"), PlayerPrefs.GetInt("maxLevelBeaten")));
        }

        [Fact]
        public void TheLevelStatsTakeTheLevelsSavedHighScore()
        {
            var s = new Scene("Basketball");
            PlayerPrefs.SetInt("Level00HighScore", 12000);
            s.Do("tap SoloPlayButton");
            // The level's stats take the saved 12000 when the level starts, before any basket is
            // made.
            Assert.Equal(12000, Game.currentLevel.GetComponent<LevelStats>().oldHighScore);
        }

        /// Solo play from the tutorial through level 7 into level 8, the monsters.
        static Scene LevelEight()
        {
            // Level01 is won with three different hoops, with the crate hit before Hoop3 as above.
            var s = Tutorial(new Scene("Basketball")).Do("tap NextRoundButton", "hit Ball1 Hoop1", "hit Ball2 Hoop2", "hit Ball3 Crate", "hit Ball3 Hoop3");
            // With i running from 2 to 7, this wins six rounds with one basket each, so the final
            // tap opens Level08.
            for (int i = 2; i < 8; i++) s.Do("tap NextRoundButton", "hit Ball1 Hoop1");
            return s.Do("tap NextRoundButton");
        }

        [Fact]
        public void OnLevelEightALiveBallKillsAMonsterAndScoresADeadOneDoesNothing()
        {
            var s = LevelEight();
            Assert.Equal("Level08", Game.currentLevel.name);
            // A ball that has touched the court first and then hits the monster scores nothing.
            s.Do("hit Ball1 Court", "hit Ball1 MonsterA");
            Assert.Equal("0", Scene.Text("Score"));
            // A ball that hits the monster straight away scores 300; the same number shows in the
            // monster's score popup, and its X sprite appears.
            s.Do("hit Ball2 MonsterA", "wait 1");
            Assert.Equal("300", Scene.Text("Score"));
            Assert.Equal("300", Scene.Text("MonsterA-Pal/ScorePopup/ScoreLabel"));
            Assert.True(Shown("MonsterSprite X01"));
            // Three seconds later the dead monster is inactive, and twelve seconds after that the
            // level's win screen is up.
            s.Do("wait 3");
            Assert.False(Scene.Active("MonsterA"));
            s.Do("wait 12");
            Assert.True(Scene.Active("WinScreen"));
        }

        [Fact]
        public void OnLevelEightTheLookoutMonsterAlsoRunsToItsLastPathPoint()
        {
            var s = LevelEight().Do("wait 3.5"); // its first run ends at the first path point
            Random.InitState(1); // its next points are drawn at random
            var monster = Scene.Find("MonsterD").transform;
            float furthest = 0;
            // Runs 600 frames, one at a time, and records the furthest z the monster reaches on
            // its randomly drawn run.
            for (int f = 0; f < 600; f++) { s.Do("frames 1"); furthest = Mathf.Max(furthest, monster.position.z); }
            Assert.True(furthest > 0.5f);
        }

        [Fact]
        public void QuitGoesBackToTheBasketballMenuAndThenToTheMainMenu()
        {
            // The target was never found, so the quit button is tapped on the pause screen that
            // play opens with.
            var s = new Scene("Basketball").Do("tap SoloPlayButton", "tap PauseScreen/QuitButton");
            Assert.True(Scene.Active("MainMenuScreen"));
            Assert.False(Scene.Active("HudElements"));
            Assert.False(Scene.Active("Level00"));
            Assert.True(Scene.Active("CoverStartButton"));
            s.Do("tap QuitToMainButton");
            // The basketball menu's QuitToMainButton loads the Main scene.
            Assert.Equal("Main", Application.loadedLevelName);
            Assert.True(Scene.Active("PlayButton"));
        }

        [Fact]
        public void QuittingRightAfterABasketLeavesNoStampToFallOnTheMenu()
        {
            // The quit comes right after a basket, and a second then passes; the stamp that basket
            // showed must be hidden again.
            new Scene("Basketball").Do("tap SoloPlayButton", "hit Ball1 Hoop1", "tap PauseScreen/QuitButton", "wait 1");
            Assert.False(Game.shotXSprites[0].GetComponent<UISprite>().enabled);
        }

        [Fact]
        public void QuittingAfterThePlayersCardIsRemovedGoesBackToTheMenu()
        {
            var s = new Scene("Basketball").Do("type Player1Name Ann", "tap StartButton");
            Scene.Find("Player1").SendMessage("ResetMyPlayer"); // as the card's remove button does
            // Quitting must still reach the menu after the only registered player has been reset
            // mid-game.
            s.Do("tap PauseScreen/QuitButton");
            Assert.True(Scene.Active("MainMenuScreen"));
            Assert.True(Scene.Active("CoverStartButton"));
        }
    }
}
