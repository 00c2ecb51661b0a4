/*
 * Checks the main menu: first start, switching to the play and build lists, the free puzzle versus
 * locked ones, language choice and how long it lasts, the first-use tutorial and the music toggle.
 * Persistence is checked by calling Restart on the same Scene and reading PlayerPrefs directly.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MainMenuTests
    {
        [Fact]
        public void StartShowsTheMainMenuAndSavesTheBundleVersion()
        {
            var s = new Scene();
            Assert.Contains("PlayButton", s.Show());
            Assert.Equal("1.7", PlayerPrefs.GetString("bundleversion"));
        }

        [Fact]
        public void PlayAndBuildSwitchToTheirLists()
        {
            var s = new Scene().Do("tap PlayButton");
            Assert.True(Scene.Active("SelectPuzzle"));
            Assert.False(Scene.Active("MainMenu"));
            s.Do("tap SelectPuzzle/BackButton", "tap BuildButton");
            Assert.True(Scene.Active("SelectBuildPuzzle"));
            Assert.False(Scene.Active("SelectPuzzle"));
        }

        [Fact]
        public void TheFreePuzzleShowsItsConfirmationAndALockedOneTheUnlockScreen()
        {
            // Insects is free and opens its confirmation; Basketball is locked and opens the
            // unlock screen showing only its own example.
            var s = new Scene().Do("tap PlayButton", "tap Insects");
            Assert.True(Scene.Active("ExploreConfirmation"));
            Assert.Equal("Insects", Scene.Text("ExploreConfirmation/Title"));
            Assert.Equal("Defend the picnic from the bugs!", Scene.Text("ExploreConfirmation/Description"));
            s.Do("tap ExploreConfirmation/CloseButton", "tap Basketball");
            Assert.False(Scene.Active("ExploreConfirmation"));
            Assert.True(Scene.Active("CodeRedemptionAndIAP"));
            Assert.True(Scene.Active("Examples/Basketball"));
            Assert.False(Scene.Active("Examples/Insects"));
        }

        [Fact]
        public void ALanguageChoiceChangesTheLabelsAndOutlivesARestart()
        {
            var s = new Scene().Do("tap Spanish");
            Assert.Equal("Jugar", Scene.Text("PlayButton/Label"));
            s.Restart();
            Assert.Equal("Jugar", Scene.Text("PlayButton/Label"));
            Assert.Equal("Spanish", PlayerPrefs.GetString("currentLanguage"));
        }

        [Fact]
        public void ASavedLanguageTheMenuDoesNotOfferStartsInEnglish()
        {
            // The Scene exists before the preference is written, so only the Restart reads it;
            // French is not offered, so start-up falls back to English and overwrites the saved
            // value.
            var s = new Scene();
            PlayerPrefs.SetString("currentLanguage", "French");
            s.Restart();
            Assert.Equal("Play", Scene.Text("PlayButton/Label"));
            Assert.Equal("English", PlayerPrefs.GetString("currentLanguage"));
        }

        [Fact]
        public void TheJigsawsPauseButtonsSpeakTheChosenLanguage()
        {
            // Spanish chosen on the menu carries over into the jigsaw's pause menu labels.
            new Scene().Do("tap Spanish", "tap BuildButton", "tap Insects", "tap InsectsPuzzle", "tap LaunchButton", "tap PauseButton");
            Assert.Equal("Reanudar", Scene.Text("PauseMenu/ResumeButton/Label"));
            Assert.Equal("Salir", Scene.Text("PauseMenu/QuitButton/Label"));
        }

        /// A screen carrying ShowTutOnFirstUse, shown: whether its tutorial came up.
        static bool FirstUseTutorialShows()
        {
            var screen = new GameObject("Screen");
            // The screen stays inactive while the component is added and given its tutorial, so
            // the component only runs once both are set up, when the screen is activated.
            screen.SetActive(false);
            var tutorial = new GameObject("Tutorial");
            // The tutorial starts hidden, so its activeSelf afterwards shows only whether the
            // component turned it on.
            tutorial.SetActive(false);
            screen.AddComponent<ShowTutOnFirstUse>().tutorialScreen = tutorial;
            screen.SetActive(true);
            return tutorial.activeSelf;
        }

        [Fact]
        public void TheFirstUseTutorialShowsOnlyInTheFirstSession()
        {
            var s = new Scene();
            Assert.True(FirstUseTutorialShows());
            // After Restart the same check finds the tutorial left off.
            s.Restart();
            Assert.False(FirstUseTutorialShows());
        }

        [Fact]
        public void TheMusicToggleStopsAndRestartsTheMenuMusic()
        {
            // One frame passes after the toggle before isPlaying is read.
            var s = new Scene().Do("toggle MusicToggle off", "frames 1");
            Assert.False(AppMusic.i.GetComponent<AudioSource>().isPlaying);
            s.Do("toggle MusicToggle on");
            Assert.True(AppMusic.i.GetComponent<AudioSource>().isPlaying);
        }
    }
}
