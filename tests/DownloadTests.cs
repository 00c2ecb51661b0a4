/*
 * Tests how the main menu fetches a puzzle's asset bundle and opens its scene. They check the
 * progress display, the later reopening of a cached bundle, the prompt shown when the bundle is
 * missing, and the cache being cleared when the stored bundle version changes. The TestScene tests
 * load packages from StreamingAssets/TestingPackages instead. StandInServers.assetFolder and the
 * package files are shared state, so the tests that change them put them back in finally blocks.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class DownloadTests
    {
        /// <summary>
        /// Goes from the main menu to the Insects puzzle's confirmation, where DownloadButton or
        /// ExploreButton shows depending on whether the bundle is cached.
        /// </summary>
        static Scene ToInsectsConfirmation(Scene s) { return s.Do("tap PlayButton", "tap Insects"); }

        [Fact]
        public void DownloadShowsItsProgressThenOpensTheScene()
        {
            var s = ToInsectsConfirmation(new Scene());
            Assert.True(Scene.Active("DownloadButton"));
            Assert.False(Scene.Active("ExploreButton"));
            s.Do("tap DownloadButton", "frames 4");
            Assert.Equal("Downloading", Scene.Text("LoadingType"));
            Assert.Equal("Insects", Scene.Text("PuzzleName"));
            float before = Scene.Find("PlayLoading/ProgressBar").GetComponent<UIProgressBar>().value;
            s.Do("frames 4");
            // Four more frames must move the bar forward, which shows progress is reported while
            // the download runs and not only at its end.
            Assert.True(Scene.Find("PlayLoading/ProgressBar").GetComponent<UIProgressBar>().value > before);
            s.Do("wait 4");
            Assert.Equal("Insects", Application.loadedLevelName);
            // An AssetBundleReference lives on into the loaded puzzle scene.
            Assert.NotNull(Object.FindObjectOfType<AssetBundleReference>());
        }

        [Fact]
        public void BackFromTheSceneTheCachedPuzzleIsExploredFromTheCache()
        {
            var s = ToInsectsConfirmation(new Scene()).Do("tap DownloadButton", "wait 5", "tap MenuButton", "frames 2");
            Assert.Equal("Main", Application.loadedLevelName);
            // Going back to Main leaves exactly one AssetBundleReference, not a new one added
            // beside the old.
            Assert.Single(Object.FindObjectsOfType<AssetBundleReference>());
            ToInsectsConfirmation(s);
            Assert.True(Scene.Active("ExploreButton"));
            Assert.False(Scene.Active("DownloadButton"));
            s.Do("tap ExploreButton", "frames 2");
            Assert.Equal("Retrieving from cache", Scene.Text("LoadingType"));
            s.Do("wait 4");
            Assert.Equal("Insects", Application.loadedLevelName);
        }

        [Fact]
        public void AMissingBundleEndsInTheCannotConnectPromptAndTheMenuStillWorks()
        {
            string folder = StandInServers.assetFolder;
            // The temp folder holds no Insects bundle, so the download fails. The static folder is
            // put back in the finally block so later tests are unaffected.
            StandInServers.assetFolder = Path.GetTempPath();
            try
            {
                var s = ToInsectsConfirmation(new Scene()).Do("tap DownloadButton", "wait 1");
                Assert.True(Scene.Active("CannotConnectPrompt"));
                s.Do("tap CannotConnectPrompt/OkButton");
                // OK closes both the prompt and the confirmation, and PlayButton then still opens
                // puzzle selection.
                Assert.False(Scene.Active("ExploreConfirmation"));
                s.Do("tap PlayButton");
                Assert.True(Scene.Active("SelectPuzzle"));
                Assert.Equal("Main", Application.loadedLevelName);
            }
            finally { StandInServers.assetFolder = folder; }
        }

        [Fact]
        public void AChangedBundleVersionClearsTheCacheAtStart()
        {
            var s = ToInsectsConfirmation(new Scene()).Do("tap DownloadButton", "wait 5");
            // After a restart the cached bundle is still offered for exploring.
            var again = s.Restart();
            ToInsectsConfirmation(again);
            Assert.True(Scene.Active("ExploreButton"));
            // A different stored bundle version makes the next restart clear the cache, so
            // Download shows again.
            PlayerPrefs.SetString("bundleversion", "1.6");
            ToInsectsConfirmation(again.Restart());
            Assert.True(Scene.Active("DownloadButton"));
        }

        [Fact]
        public void TheTestSceneLoadsATestPackageWithItsProgressBar()
        {
            var s = new Scene("TestScene").Do("tap LoadInsects", "frames 5");
            // Five frames in, the loading bar's percent label has moved past 0%.
            Assert.NotEqual("0%", Scene.Text("LoadingBar/Percent"));
            s.Do("wait 4");
            Assert.Equal("Insects", Application.loadedLevelName);
        }

        [Fact]
        public void TheTestSceneLoadsAPackageWithItsAdditionalAssets()
        {
            new Scene("TestScene").Do("tap LoadDinosaurs", "wait 5");
            Assert.Equal("Dinosaurs", Application.loadedLevelName);
            // The Dinosaurs package also brings its additional assets, which can be loaded from
            // the bundle held by AssetBundleReference.i.
            Assert.NotNull(AssetBundleReference.i.bundle.LoadAsset("Platter_Triceratops"));
        }

        [Fact]
        public void AMissingTestPackageEndsInThePromptWhoseOkBringsBackTheButtons()
        {
            string file = Path.Combine(Application.streamingAssetsPath, "TestingPackages", "Solar.unity3d");
            // The package file is renamed so that it is missing, and renamed back in the finally
            // block.
            File.Move(file, file + ".away");
            try
            {
                new Scene("TestScene").Do("tap LoadSolar", "wait 1", "tap CannotConnectPrompt/OkButton");
                // OK on the prompt brings back the load buttons and hides the loading bar.
                Assert.True(Scene.Active("LoadSolar"));
                Assert.False(Scene.Active("LoadingBar"));
            }
            finally { File.Move(file + ".away", file); }
        }
    }
}
