using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ViewerTests
    {
        /// A bundle puzzle entered as the app enters it: AssetBundleReference loads its bundles from the asset folder, then the scene.
        static Scene Bundled(string name)
        {
            // The scene is started before the loader is created, so the loader lives in the
            // running scene.
            var s = new Scene(name);
            new GameObject("AssetBundleReference").AddComponent<AssetBundleReference>();
            AssetBundleReference.LoadBundle(name, Path.Combine(StandInServers.assetFolder, "Android_" + name), 1, true);
            // Five seconds let the bundles load before the tutorial is closed and the target
            // found; three frames let the platters appear.
            return s.Do("wait 5", "tap Tutorial/CloseButton", "track ImageTarget found", "frames 3");
        }

        /// <summary>
        /// Only the first child is read: the current platter under PlatterParent or the loaded
        /// model under Model.
        /// </summary>
        static Transform Child(string parent) { return Scene.Find(parent).transform.GetChild(0); }

        [Fact]
        public void SolarPlanetButtonOpensTheViewerWithItsTabsAndToggles()
        {
            // Opening the viewer tweens for about two seconds before its labels are set.
            var s = new Scene("Solar").Do("tap Earth", "wait 2");
            Assert.Equal("Earth", Scene.Text("MainUI/Title"));
            Assert.Equal("Earth is the only planet known to have life.", Scene.Text("Description"));
            s.Do("tap StatsTab");
            Assert.Equal("Diameter: 12,742 km\nDay: 24 hours", Scene.Text("Description"));
            var planet = Scene.Find("Planet_Earth(Clone)");
            Assert.True(planet.GetComponent<RotateOverTime>().enabled);
            // Switching the rotation toggle on stops the planet's rotation, and the day-night
            // toggle swaps its texture to the night one.
            s.Do("toggle RotationToggle on", "toggle DayNightToggle on");
            Assert.False(planet.GetComponent<RotateOverTime>().enabled);
            Assert.Equal("EarthNight", planet.GetComponent<Renderer>().material.mainTexture.name);
            // The satellite tab shows the satellite's own title and fact in the same viewer.
            s.Do("tap SatelliteTab");
            Assert.Equal("Moon", Scene.Text("MainUI/Title"));
            Assert.Equal("The Moon moves 3.8 cm away from Earth every year.", Scene.Text("Description"));
            s.Do("tap CloseButton", "wait 2");
            Assert.False(Scene.Active("MainUI"));
            // Closing hides the viewer and brings the planet selection back.
            Assert.True(Scene.Active("PlanetSelection/Sun"));
        }

        [Fact]
        public void SolarPlanetWithoutSatelliteDisablesTheSatelliteTab()
        {
            // The Sun has no satellite, so the tab is disabled and tapping it leaves the title on
            // Sun.
            new Scene("Solar").Do("tap Sun", "wait 2", "tap SatelliteTab");
            Assert.Equal("Sun", Scene.Text("MainUI/Title"));
            Assert.False(Scene.Find("SatelliteTab").GetComponent<UIButton>().isEnabled);
        }

        [Fact]
        public void TargetFoundShowsPlattersAndANodeOpensTheViewerThatStepsThroughTheNodes()
        {
            var s = Bundled("Dinosaurs");
            Assert.True(Scene.Active("GUI"));
            // The first platter is Triceratops until another creature is touched.
            Assert.Equal("Platter_Triceratops(Clone)", Child("PlatterParent").name);
            s.Do("touch Stegosaurus", "frames 2");
            Assert.Equal("Platter_Stegosaurus(Clone)", Child("PlatterParent").name);
            // The center platter opens the viewer on the creature it shows, with its model cloned
            // under Model.
            s.Do("touch CenterPlatter", "wait 2");
            Assert.Equal("Stegosaurus", Scene.Text("MainUI/Title"));
            Assert.Equal("Stegosaurus had a brain the size of a walnut.", Scene.Text("Description"));
            Assert.Equal("Viewer_Toy_Stegosaurus(Clone)", Child("Model").name);
            s.Do("toggle LabelsToggle on");
            Assert.True(Scene.Active("Viewer_Toy_Stegosaurus(Clone)/Labels"));
            // Next moves from Stegosaurus to Triceratops; Last twice from there reaches
            // Tyrannosaurus.
            s.Do("tap NextButton", "frames 2");
            Assert.Equal("Triceratops", Scene.Text("MainUI/Title"));
            Assert.Equal("Triceratops had three horns and a big bony frill.", Scene.Text("Description"));
            s.Do("tap LastButton", "tap LastButton", "frames 2");
            Assert.Equal("Tyrannosaurus", Scene.Text("MainUI/Title"));
        }

        [Fact]
        public void OpenedDirectlyWithoutABundleTheSceneUsesItsOwnPlattersAndViewerModels()
        {
            // Without a loaded bundle the scene's own platters are switched on and off in place,
            // so they keep their names without a Clone suffix.
            var s = new Scene("Dinosaurs").Do("tap Tutorial/CloseButton", "track ImageTarget found", "frames 3", "touch Stegosaurus", "frames 3");
            Assert.False(Scene.Active("PlatterParent/Platter_Triceratops"));
            Assert.True(Scene.Active("PlatterParent/Platter_Stegosaurus"));
            s.Do("touch CenterPlatter", "wait 2");
            Assert.Equal("Stegosaurus", Scene.Text("MainUI/Title"));
            Assert.Equal("Viewer_Toy_Stegosaurus(Clone)", Child("Model").name);
        }

        [Fact]
        public void VRModeTapOpensTheViewerAndARModeGoesBack()
        {
            // A gyro of 90 0 0 points the VR camera forward; 20 frames let it settle on the VR
            // model before the touch.
            var s = Bundled("Dinosaurs").Do("tap VRButton", "gyro 90 0 0", "frames 20", "touch VR_Tyrannosaurus", "wait 2");
            // VR mode turns fog on.
            Assert.True(RenderSettings.fog);
            Assert.Equal("Tyrannosaurus", Scene.Text("MainUI/Title"));
            // AR mode hides the VR interface and turns the AR camera back on.
            s.Do("tap CloseButton", "wait 2", "tap ARButton", "frames 2");
            Assert.False(Scene.Active("VRGUI"));
            Assert.True(Scene.Find("ARCamera").GetComponent<Camera>().enabled);
        }

        [Fact]
        public void LostTargetPausesAndTheMenuButtonReturnsToTheMainMenu()
        {
            // Losing the target shows the pause screen and hides the interface.
            var s = Bundled("Dinosaurs").Do("track ImageTarget lost", "frames 2");
            Assert.True(Scene.Active("PauseScreen"));
            Assert.False(Scene.Active("GUI"));
            s.Do("track ImageTarget found", "frames 2", "tap MenuButton", "frames 5");
            Assert.True(Scene.Active("PlayButton"));
        }

        [Fact]
        public void PauseCountdownSwitchesToDigitalMode()
        {
            // No target is found; 13 seconds after start, the countdown switches to VR mode with
            // no pause screen.
            new Scene("Dinosaurs").Do("tap Tutorial/CloseButton", "tap StartButton", "wait 13");
            Assert.True(Scene.Active("VRGUI"));
            Assert.False(Scene.Active("PauseScreen"));
        }

        [Fact]
        public void ViewerFallsBackToTheInspectorFunFactWithoutAKey()
        {
            // The scene is entered as above, and the octopus's fun fact in the viewer comes from
            // its inspector setting.
            new Scene("SeaLife").Do("tap Tutorial/CloseButton", "tap StartButton", "wait 13", "gyro 90 0 0", "frames 20", "touch VR_Octopus", "wait 2");
            Assert.Equal("Octopus", Scene.Text("MainUI/Title"));
            Assert.Equal("An octopus has three hearts.", Scene.Text("Description"));
        }

        [Fact]
        public void ViewerPinchScaleIsClamped()
        {
            // A huge pinch either way clamps the object's scale to 2.5 at most and 0.25 at least.
            var s = Bundled("Dinosaurs").Do("touch CenterPlatter", "wait 2", "pinch 100000");
            Assert.Equal(2.5f, Scene.Find("ViewedObject").transform.localScale.x);
            s.Do("pinch -100000");
            Assert.Equal(0.25f, Scene.Find("ViewedObject").transform.localScale.x);
        }

        [Fact]
        public void FullscreenDuringTheOpeningTweenLeavesTheViewerClosable()
        {
            // Fullscreen is entered and left five frames in, while the opening tween still runs;
            // close must still work afterwards.
            Bundled("Dinosaurs").Do("touch CenterPlatter", "frames 5", "tap FullscreenButton", "tap ExitFullscreenButton", "wait 2", "tap CloseButton", "wait 2");
            Assert.False(Scene.Active("MainUI"));
        }

        [Fact]
        public void VRLookAroundFollowsTheGyroThenTheDPadAndPinchZooms()
        {
            var s = Bundled("Dinosaurs").Do("tap VRButton", "gyro 90 0 0", "frames 20");
            var cam = Scene.Find("CameraInner").GetComponent<Camera>();
            // Gyro 90 0 0 points the camera forward, 0 0 0 points it down, each within one degree.
            Assert.True(Vector3.Angle(cam.transform.forward, Vector3.forward) < 1);
            s.Do("gyro 0 0 0", "frames 20");
            Assert.True(Vector3.Angle(cam.transform.forward, Vector3.down) < 1);
            // Dragging the D-pad switches gyro control off, shows the gyro button and turns the
            // camera more than 10 degrees.
            s.Do("gyro 90 0 0", "frames 20", "drag DPad 200 0");
            Assert.False(cam.GetComponent<GyroController>().enabled);
            Assert.True(Scene.Active("GyroButton"));
            var turned = cam.transform.forward;
            Assert.True(Vector3.Angle(turned, Vector3.forward) > 10);
            // With the gyro off, changing its reading must leave the camera exactly as the D-pad
            // left it.
            s.Do("gyro 0 0 0", "frames 5");
            Assert.Equal(turned, cam.transform.forward);
            s.Do("pinch 300");
            // A 300-pixel pinch sets the field of view to 42.5, compared after rounding to one
            // decimal place.
            Assert.Equal(42.5f, cam.fieldOfView, 1);
        }

        [Fact]
        public void SortedPanelsPutTheOneNearestTheViewerOnTop()
        {
            var s = new Scene("Solar");
            var viewer = new GameObject("PanelViewer");
            // The viewer is at z 10, the near panel 2 away and the far panel at the origin, 10
            // away.
            viewer.transform.position = new Vector3(0, 0, 10);
            var near = new GameObject("NearPanel").AddComponent<UIPanel>();
            near.transform.position = new Vector3(0, 0, 8);
            var far = new GameObject("FarPanel").AddComponent<UIPanel>();
            var sorter = viewer.AddComponent<SortPanelsByDistance>();
            sorter.sortFromObject = viewer;
            sorter.panels = new[] { far, near };
            // Three frames let the sorter run; the nearer panel must get the higher depth, so it
            // draws on top.
            s.Do("frames 3");
            Assert.True(near.depth > far.depth);
        }

        [Fact]
        public void VCardShowsTheObjectsNameAndFunFactTabs()
        {
            // Tapping the card opens it on the name tab with labels shown and the fun fact hidden.
            var s = Bundled("Dinosaurs").Do("tap Card_Tyrannosaurus");
            Assert.Equal("Tyrannosaurus", Scene.Text("VCard/Name"));
            Assert.True(Scene.Active("VCard/Labels/Tyrannosaurus"));
            Assert.False(Scene.Active("VCard/FunFact"));
            // The fun fact tab hides the labels, shows the fact and plays its audio.
            s.Do("tap FunFactTab");
            Assert.Equal("Tyrannosaurus had teeth as long as bananas.", Scene.Text("VCard/FunFact/Text"));
            Assert.False(Scene.Active("VCard/Labels"));
            Assert.True(Scene.Find("VCard/FunFactAudio").GetComponent<AudioSource>().isPlaying);
            // The name button plays the name audio and stops the fun fact audio.
            s.Do("tap NameButton");
            Assert.True(Scene.Find("VCard/NameAudio").GetComponent<AudioSource>().isPlaying);
            Assert.False(Scene.Find("VCard/FunFactAudio").GetComponent<AudioSource>().isPlaying);
            s.Do("tap VCard/ExitButton");
            Assert.False(Scene.Active("VCard"));
        }

        [Fact]
        public void AnatomyZoomGenderAndLabelsSwitchTheShownParts()
        {
            // Torso zoom hides the whole body; male is picked and labels such as Skull are shown.
            var s = new Scene("Anatomy").Do("tap TorsoButton", "tap MaleButton", "tap ShowLabelsButton");
            Assert.True(Scene.Active("Torso/Male"));
            Assert.False(Scene.Active("Whole"));
            Assert.True(Scene.Active("Skull"));
            // Switching to female swaps the torso model, and hiding labels hides Skull.
            s.Do("tap FemaleButton", "tap HideLabelsButton");
            Assert.True(Scene.Active("Torso/Female"));
            Assert.False(Scene.Active("Torso/Male"));
            Assert.False(Scene.Active("Skull"));
            // Head zoom hides the torso and moves the positioner onto the head pivot.
            s.Do("tap HeadButton");
            Assert.True(Scene.Active("Head"));
            Assert.False(Scene.Active("Torso"));
            Assert.Equal(Scene.Find("Pivot_Head").transform.position, Scene.Find("Positioner").transform.position);
        }
    }
}
