/*
 * Exercises the periodic table scene: loading element and molecule data, the formula parser,
 * element and compound views, legend filters, the manual camera, the quiz, options, tutorial
 * hints, AR tracking and the help page. Open first resets static state that an earlier test in the
 * same process would otherwise leave behind, then loads the scene with an optional data folder and
 * runs the given steps after the intro. CachedElements builds such a folder in its own temporary
 * directory, and reopening with a scene's own data folder is how the tests check what survives a
 * restart. Mode opens the digital view of one menu mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using PeriodicTable;
using UnityEngine;
using Xunit;
using PT = PeriodicTable;

namespace Tests
{
    public class PeriodicTests
    {
        /// The Periodic scene in a fresh app: the table's static state as at a new start, the intro animation done.
        static Scene Open(string data = null, params string[] lines)
        {
            StandIn.Reset();
            PT.MainController.knownTrackers.Clear();
            PT.MainController.cameraMode = PT.MainController.CameraMode.ARCamera;
            LaserPointer.isLaser = LaserPointer.wasLaserPointerUsed = false;
            // HideShow's listenInit is a private static field, so it can only be set back to false
            // by reflection, like the other statics above.
            typeof(PT.HideShow).GetField("listenInit", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
            return new Scene("Periodic", data).Do("wait 3").Do(lines);
        }

        static Scene Mode(string mode) { return Open(null, "tap " + mode, "tap DigitalButton", "wait 3"); }
        static T Get<T>(string name) where T : Component { return Scene.Find(name).GetComponent<T>(); }
        /// A data folder whose cached (downloaded) Elements.csv holds the given text.
        static string CachedElements(string csv)
        {
            // A new GUID in N form, 32 hex digits with no dashes, gives each call its own folder,
            // so tests never read each other's files.
            var data = Path.Combine(Path.GetTempPath(), "ip-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            File.WriteAllText(Path.Combine(data, "Elements.csv"), csv);
            return data;
        }
        /// <summary>
        /// Names of the molecules currently listed as matches, sorted so the assertions do not
        /// depend on object order.
        /// </summary>
        static string[] Rows() { return UnityEngine.Object.FindObjectsOfType<CompoundMatchMenuItem>().Select(i => i.mMolecule.name).OrderBy(n => n).ToArray(); }

        [Fact]
        public void AMalformedCachedFileFallsBackToTheShippedElementsAndSkipsTheBadMolecule()
        {
            // A cached Elements.csv with a single row is rejected as a whole and the shipped table
            // loads instead: 118 elements indexed by atomic number, so allE[26] is Iron. In the
            // molecules file the line without fields is dropped and Water is kept.
            var data = CachedElements("Hydrogen|H|1\n");
            File.WriteAllText(Path.Combine(data, "Molecules.csv"), "Water|Dihydrogen monoxide|H2O\nBroken line\n");
            Open(data);
            Assert.Equal(118, PT.MainController.i.allE.Count(e => e != null));
            Assert.Equal("Iron", PT.MainController.i.allE[26].name);
            Assert.Equal(new[] { "Water" }, Molecules.AllMolecules.Select(m => m.name));
        }

        [Theory]
        [InlineData("Calcium hydroxide||Ca(OH)2", "Ca1 O2 H2")]
        [InlineData("Aluminium sulfate||Al2(SO4)3", "Al2 S3 O12")]
        [InlineData("Magnesium nitrate||Mg(NO3)2", "Mg1 N2 O6")]
        [InlineData("Hydrogen peroxide||H2O2", "H2 O2")]
        [InlineData("Malachite||Cu2(OH)2CO3", "Cu2 O5 H2 C1")]
        public void TheFormulaParserCountsGroupsAndCounts(string line, string counts)
        {
            // AllMolecules is static, so it is replaced before each parse so that only this line's
            // molecule is counted.
            Molecules.AllMolecules = new List<Molecule>();
            Molecules.BuildMolecule(line);
            var m = Molecules.AllMolecules.Single();
            // Elements are listed in first-seen order and a group's multiplier scales every
            // element inside it: Cu2(OH)2CO3 gives Cu 2, then O 2 from the group plus 3 from CO3
            // for 5, then H 2 and C 1.
            Assert.Equal(counts, string.Join(" ", m.ElementList.Select(e => e + m.Contents[e])));
        }

        [Fact]
        public void IonsAndChargedFormulasAreNotCompounds()
        {
            Molecules.AllMolecules = new List<Molecule>();
            // A formula ending in + or - is an ion, and a line starting with # is a comment; none
            // of the three lines adds a molecule.
            Molecules.BuildMolecule("Hydroxide ion|Hydroxyl|OH-");
            Molecules.BuildMolecule("Ammonium|NH4|NH4+");
            Molecules.BuildMolecule("# comment");
            Assert.Empty(Molecules.AllMolecules);
        }

        [Fact]
        public void TouchingACubeOpensItsDetailView()
        {
            var s = Mode("ElementsButton").Do("touch Fe");
            Assert.Equal("Iron", Scene.Text("1-Name"));
            Assert.Equal("55.845\ng/mol", Scene.Text("4-AtomicMass"));
            Assert.Equal("[Ar] 3d6 4s2", Scene.Text("10-Electron"));
            Assert.Equal("26 Fe", Get<MeshRenderer>("SymbolCube").material.mainTexture.name);
            // Iron's shells 2, 8, 14 and 2 add up to 26, matching the one trail renderer per
            // electron counted below.
            Assert.Equal(new[] { 2, 8, 14, 2 }, Get<AtomBuilder>("Atom").shells);
            Assert.Equal(26, Scene.Find("Atom").GetComponentsInChildren<TrailRenderer>().Length);
            // Either of two rock models is accepted for Iron.
            Assert.True(Scene.Active("Appearance/Rock1") || Scene.Active("Appearance/Rock2"));
            // After the view closes and a second passes, another cube can be touched; Sulfur shows
            // the sand model.
            s.Do("tap ElementView/CloseButton", "wait 1", "touch S");
            Assert.Equal("Sulfur", Scene.Text("1-Name"));
            Assert.True(Scene.Active("Appearance/Sand"));
        }

        [Fact]
        public void AnElementShownAsAForestColoursTheForest()
        {
            // Only the row holding |chunk|909090| changes to forest, and Carbon's forest mesh is
            // expected to take that hex colour, 0x90/255 in each channel.
            var data = CachedElements(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Elements.csv")).Replace("|chunk|909090|", "|forest|909090|"));
            Open(data, "tap ElementsButton", "tap DigitalButton", "wait 3", "touch C");
            Assert.True(Scene.Active("Appearance/Forest"));
            Assert.Equal(new Color(0x90 / 255f, 0x90 / 255f, 0x90 / 255f), Get<MeshRenderer>("Forest/Mesh").material.color);
        }

        [Fact]
        public void FluorineAndLutetiumOpenWithTheirRowsAndEveryElementHasAColourAndUses()
        {
            var s = Mode("ElementsButton").Do("touch F");
            Assert.Equal("Fluorine", Scene.Text("1-Name"));
            Assert.StartsWith("Used as fluoride", Scene.Text("16-Uses"));
            s.Do("tap ElementView/CloseButton", "wait 1", "touch Lu");
            // Lutetium's group label joins the group, period and block.
            Assert.Equal("3 / 6 / d", Scene.Text("7-Group"));
            // Every loaded element has a six-digit upper-case hex colour and a non-empty text
            // under its name plus _desc.
            Assert.All(PT.MainController.i.allE.Where(e => e != null), e =>
            {
                Assert.Matches("^[0-9A-F]{6}$", e.aColorHex);
                Assert.NotEmpty(PT.LanguageAssets.GetText(e.name + "_desc"));
            });
        }

        [Fact]
        public void TheBackKeyClosesTheCompoundView()
        {
            var s = Mode("CompoundsButton").Do("touch H", "touch O", "tap Item(Clone)", "frames 2");
            Assert.True(Scene.Active("CompoundView"));
            // The step runner returns false for the key name Esc, so the close checked below can
            // only come from the Escape step.
            Assert.False(s.player.Run("key Esc"));
            s.Do("key Escape");
            Assert.False(Scene.Active("CompoundView"));
            Assert.True(Scene.Active("CurrentCompound"));
        }

        [Fact]
        public void UncheckedLegendGroupsAreGreyedOutUntilReset()
        {
            // Unchecking the non-metals group disables Hydrogen's collider and paints it black, so
            // touching it opens no view; the legend's Reset restores the collider and the grey
            // colour.
            var s = Mode("ElementsButton").Do("tap LegendButton", "frames 2", "toggle 01-NonMetals off");
            Assert.False(Get<BoxCollider>("1 - H - Hydrogen").enabled);
            Assert.Equal(Color.black, Get<MeshRenderer>("1 - H - Hydrogen").material.color);
            s.Do("tap Legend/CloseButton", "touch H");
            Assert.False(Scene.Active("ElementView"));
            s.Do("tap LegendButton", "tap Legend/ResetButton");
            Assert.True(Get<BoxCollider>("1 - H - Hydrogen").enabled);
            Assert.Equal(Color.gray, Get<MeshRenderer>("1 - H - Hydrogen").material.color);
        }

        [Fact]
        public void HydrogenAndOxygenMatchWaterWithItsMassPie()
        {
            var s = Mode("CompoundsButton").Do("touch H", "touch O");
            // Two touched elements make the formula H+O and match both compounds built only from
            // them.
            Assert.Equal("H+O", Scene.Text("CurrentCompound/Formula"));
            Assert.Equal(new[] { "Hydrogen peroxide", "Water" }, Rows());
            // Adding calcium narrows the matches to calcium hydroxide; touching it a second time
            // removes it and the two earlier matches return.
            s.Do("touch Ca");
            Assert.Equal(new[] { "Calcium hydroxide" }, Rows());
            s.Do("touch Ca", "frames 2");
            Assert.Equal(new[] { "Hydrogen peroxide", "Water" }, Rows());
            // The row's OnClick is sent directly to open Water's compound view.
            UnityEngine.Object.FindObjectsOfType<CompoundMatchMenuItem>().First(i => i.mMolecule.name == "Water").SendMessage("OnClick");
            s.Do("wait 5");
            Assert.Equal("Water", Scene.Text("CompoundView/Data/Name"));
            // The formula is split into an element line and a count line, with the 2 under H.
            Assert.Equal("H O", Scene.Text("Formula-1"));
            Assert.Equal(" 2 ", Scene.Text("Formula-2"));
            Assert.StartsWith("The most common liquid", Scene.Text("Description/Text"));
            // Only enabled labels in the breakdown are read.
            var pie = Scene.Find("Breakdown").GetComponentsInChildren<UILabel>().Where(l => l.enabled).Select(l => l.text).ToArray();
            // Water's mass shares: 2 × 1.008 of 18.015 g/mol is 11.2% hydrogen, and 15.999 of
            // 18.015 is 88.8% oxygen.
            Assert.Equal(new[] { "H 11.2%", "O 88.8%" }, pie);
        }

        [Fact]
        public void ModesReturnToTheMenuAndTheManualCameraMoves()
        {
            // Back from AR mode returns to the main menu, and back from compounds leaves
            // CompoundHelp hidden.
            var s = Open(null, "tap ElementsButton", "tap ARButton", "frames 4", "tap ElementOverlay/BackButton", "frames 2");
            Assert.True(Scene.Active("MainMenu"));
            s.Do("tap CompoundsButton", "tap DigitalButton", "frames 4", "tap CompoundBackButton", "wait 1");
            Assert.False(Scene.Active("CompoundHelp"));
            s.Do("tap GraphButton");
            Assert.True(Scene.Active("GraphMenu"));
            // A drag of 100 to the right moves the camera's x below -10, and pinch 100 narrows the
            // size from the reset value 75 to 65; Reset restores both size and position (0, 150,
            // 0).
            s.Do("tap GraphBackButton", "frames 2", "tap ElementsButton", "tap DigitalButton", "wait 1", "drag BGImage 100 0", "pinch 100");
            var camera = Scene.Find("ManualCamera");
            Assert.True(camera.transform.position.x < -10);
            Assert.Equal(65, camera.GetComponent<Camera>().orthographicSize);
            s.Do("tap ResetCameraButton");
            Assert.Equal(new Vector3(0, 150, 0), camera.transform.position);
            Assert.Equal(75, camera.GetComponent<Camera>().orthographicSize);
        }

        [Fact]
        public void TouchingTheTablesGraphIconThenABarOpensItsElement()
        {
            Open(null, "touch GraphIcon", "wait 3", "touch Bar-Li", "frames 2");
            Assert.Equal("Lithium", Scene.Text("1-Name"));
        }

        [Fact]
        public void TheQuizMarksAndCountsAnswers()
        {
            var s = Open(null, "tap QuizButton");
            for (int round = 0; round < 2; round++)
            {
                // Exactly one of the four quiz fields is hidden in each round.
                var hidden = new[] { "HiddenNumber", "HiddenSymbol", "HiddenMass", "HiddenName" }.Where(Scene.Active).ToArray();
                Assert.Single(hidden);
                // The question's element is found by its symbol, or, when the symbol label is
                // empty, by its number through allE.
                var known = Elements.ElementBySymbol(Scene.Text("Symbol").Length > 0 ? Scene.Text("Symbol") : PT.MainController.i.allE[int.Parse(Scene.Text("Number"))].symbol);
                // The hidden field's position in the list picks the matching property of the
                // element as the right answer.
                var right = new[] { "" + known.number, known.symbol, known.atomicMass_Str, known.name }[Array.IndexOf(new[] { "HiddenNumber", "HiddenSymbol", "HiddenMass", "HiddenName" }, hidden[0])];
                // Round 0 taps the choice equal to the right answer and round 1 one that differs,
                // so a check and then a cross show and the score ends at 1 of 2; Reset shows 0/0.
                var choice = Enumerable.Range(1, 4).First(i => (Scene.Text("Choice" + i + "/Label") == right) == (round == 0));
                s.Do("tap Choice" + choice);
                Assert.Equal(1f, Get<UISprite>(round == 0 ? "Check" : "Cross").alpha);
            }
            Assert.Equal("1 / 2", Scene.Text("Score"));
            s.Do("tap MatchingGame/ResetButton");
            Assert.Equal("0/0", Scene.Text("Score"));
        }

        [Fact]
        public void TheQuizOffersFourDifferentAnswers()
        {
            // A fixed seed makes the 20 rounds of choices the same on every run; the loop's
            // increment answers Choice1 to move on.
            UnityEngine.Random.InitState(3);
            var s = Open(null, "tap QuizButton");
            for (int round = 0; round < 20; round++, s.Do("tap Choice1"))
                Assert.Equal(4, Enumerable.Range(1, 4).Select(i => Scene.Text("Choice" + i + "/Label")).Distinct().Count());
        }

        [Fact]
        public void OptionsAreSavedAndAppliedAfterARestart()
        {
            // The options are set, then the scene is reopened on the same data folder, so they
            // have to come back from storage.
            var s = Open(null, "select MusicType Synth", "slide MusicVolume 0.4", "slide FocusTime 1", "toggle Tutorials off", "frames 2");
            Assert.Equal("Synth", MusicController.mMusic.clip.name);
            s = Open(s.data);
            Assert.Equal(MainMusicType.Synth, OptionsMenu.MusicType);
            Assert.Equal("Synth", MusicController.mMusic.clip.name);
            Assert.Equal(0.4f, MusicController.mMusic.volume, 3);
            // The FocusTime slider at 1 gives a focus time of 0.5.
            Assert.Equal(0.5f, LaserPointer.timeToFocus, 3);
            Assert.False(Get<UIToggle>("Tutorials").value);
        }

        [Fact]
        public void TutorialHintsShowUntilEachViewWasOpened()
        {
            // Each hint stays up until its view has been opened once; after the last one
            // ShowTapTutorials is 0, and the default of 1 makes a missing key fail the check.
            var s = Mode("ElementsButton").Do("frames 2");
            Assert.True(Scene.Active("HintElementA"));
            s.Do("touch Fe", "frames 2", "tap ElementView/CloseButton", "frames 2");
            Assert.True(Scene.Active("HintLegend"));
            s.Do("tap LegendButton", "frames 2", "tap Legend/CloseButton", "tap ElementOverlay/BackButton", "tap CompoundsButton", "tap DigitalButton", "wait 3", "frames 2");
            Assert.True(Scene.Active("HintElementB"));
            s.Do("touch H", "touch O");
            UnityEngine.Object.FindObjectsOfType<CompoundMatchMenuItem>().First().SendMessage("OnClick");
            s.Do("frames 2", "tap CompoundView/CloseButton", "frames 2");
            Assert.True(Scene.Active("HintGraph"));
            s.Do("touch GraphIcon", "frames 3");
            Assert.Equal(0, PlayerPrefs.GetInt("ShowTapTutorials", 1));
        }

        [Fact]
        public void TheLaserPointerOpensTheElementItRestsOnAndTheHintsFollowTracking()
        {
            // Before any tracking the fade is fully opaque and the table is hidden.
            var s = Open(null, "tap ElementsButton", "tap ARButton", "frames 4");
            Assert.Equal(1f, Get<UITexture>("Fade").alpha);
            Assert.False(Scene.Active("Table"));
            // Once the chart target is found, the laser button clears the fade and shows the
            // pointing prompt; resting on an element for two seconds opens Iron.
            s.Do("track ChartTarget found", "wait 3", "tap LaserButton", "frames 2");
            Assert.Equal(0f, Get<UITexture>("Fade").alpha);
            Assert.Equal("Point at an element to see its details", Scene.Text("InfoLabel"));
            s.Do("wait 2");
            Assert.Equal("Iron", Scene.Text("1-Name"));
            s.Do("track ChartTarget lost", "frames 2");
            Assert.Equal(1f, Get<UITexture>("Fade").alpha);
        }

        [Fact]
        public void TrackingUnauthorisedShowsTheKeyGateThatNoKeyOrStorePasses()
        {
            // Tracking on a device that is not authorised opens AuthCheck; the typed key is
            // refused, and after the alert the gate is still up with isAuthorizedDevice still 0.
            var s = Open(null, "tap ElementsButton", "tap ARButton", "frames 4", "track ChartTarget found", "frames 2");
            Assert.True(Scene.Active("AuthCheck"));
            s.Do("type KeyInput ABCD-1234", "tap PurchaseKeyButton", "wait 2");
            Assert.Equal("Invalid", Scene.Text("KeyInput/Label"));
            s.Do("tap AlertPurchaseFail/OkButton", "frames 2");
            Assert.True(Scene.Active("AuthCheck"));
            Assert.Equal(0, PlayerPrefs.GetInt("isAuthorizedDevice"));
        }

        [Fact]
        public void HelpPagerEasterEggAndSupportMail()
        {
            // Next slides the items 1500 to the left and keeps the label Next; Back returns them
            // to 0 and shows About.
            var s = Open(null, "tap Next", "frames 2");
            Assert.Equal(-1500, Scene.Find("Items").transform.localPosition.x);
            Assert.Equal("Next", Scene.Text("Next/Label"));
            s.Do("tap Back", "frames 2");
            Assert.Equal(0, Scene.Find("Items").transform.localPosition.x);
            Assert.Equal("About", Scene.Text("Next/Label"));
            s.Do("tap ElementsButton", "tap DigitalButton", "wait 3", "touch SharkTrigger", "frames 2");
            Assert.Equal("Easter Egg:\nLASER SHARK", Scene.Text("EasterEggPopup/Text"));
            string url = null;
            // The handler records the link that the support email button opens; the Yes answer
            // confirms the prompt before the link is opened.
            Application.onOpenURL += u => url = u;
            s.Do("tap ElementOverlay/BackButton", "tap EmailButton", "answer Yes");
            Assert.StartsWith("mailto:support@appmaker.example?subject=[Support]%20Periodic%20Chart", url);
        }
    }
}
