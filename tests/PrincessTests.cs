/*
 * Tests the princess dress-up scene in its two modes: Dress, where buttons and colour pickers
 * change the doll and outfits are saved and loaded by name through PlayerPrefs, and Play, where
 * the doll walks, dances and reacts to tracking. Outfit is a step list whose result AssertOutfit
 * checks, so the same outfit can be checked right after dressing and again after a save, restart
 * and load. Doll reads DressupHandler.Instance on each access, so it follows a restarted scene.
 * Output captures what reaches the console during the given steps, which is where save and load
 * messages appear.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PrincessTests
    {
        static readonly string[] Outfit = { "tap DRESS02", "tap PatternsTab", "tap DRESSPATTERN01", "tap DressColor2", "touch DressColor2Picker/Yellow",
            "tap SHOWHAIR", "tap HAIR01", "touch ColorPicker/Red", "tap SHOWSKIN", "tap SKIN02", "tap SkinColor1" };
        /// <summary>
        /// The tint that marks the selected button or swatch.
        /// </summary>
        static readonly Color Highlight = new Color(1, 1, 0, 0.85f);

        static Scene Dress() { return new Scene("Princess").Do("tap DressButton", "frames 1"); }
        static Scene Play() { return new Scene("Princess").Do("tap PlayButton", "frames 1"); }
        static DressupHandler Doll { get { return DressupHandler.Instance; } }
        static Material Mat(GameObject go) { return go.GetComponent<Renderer>().material; }
        static Color Sprite(string name) { return Scene.Find(name).GetComponent<UISprite>().color; }
        /// <summary>
        /// Colours count as equal when the summed channel differences are under 0.001, which allows
        /// for float rounding; the message shows both colours.
        /// </summary>
        static void Near(Color e, Color a) { Assert.True(Mathf.Abs(e.r - a.r) + Mathf.Abs(e.g - a.g) + Mathf.Abs(e.b - a.b) + Mathf.Abs(e.a - a.a) < 0.001f, e + " != " + a); }

        static string Output(Scene s, params string[] lines)
        {
            var old = Console.Out;
            var w = new StringWriter();
            // The console is restored in finally, so a step that throws does not leave later
            // output captured.
            Console.SetOut(w);
            try { s.Do(lines); }
            finally { Console.SetOut(old); }
            return w.ToString();
        }

        static void AssertOutfit()
        {
            // Outfit's taps map to indexes: DRESS02 to Dresses[2], HAIR01 to Hairs[1], SKIN02 to
            // the Face2 texture; the patterned dress has a blue base colour, and the picked yellow
            // goes to _FaceColor.
            Assert.True(Doll.Dresses[2].activeSelf);
            Assert.False(Doll.Dresses[0].activeSelf);
            var dress = Mat(Doll.Dresses[2]);
            Assert.Equal("Pattern1", dress.GetTexture("_FaceTex").name);
            Near(Color.blue, dress.GetColor("_Color"));
            Near(Color.yellow, dress.GetColor("_FaceColor"));
            Assert.True(Doll.Hairs[1].activeSelf);
            Near(Color.red, Mat(Doll.Hairs[1]).color);
            Assert.Equal("Face2", Mat(Doll.Skin).mainTexture.name);
            Near(Color.green, Mat(Doll.Skin).color);
        }

        [Fact]
        public void ButtonsAndPickersDressTheDollAndMoveTheHighlights()
        {
            var s = Dress().Do(Outfit);
            AssertOutfit();
            // The last hair, skin and skin colour choices are highlighted, and going back to the
            // dress shows its earlier pattern and colour still highlighted.
            Assert.Equal(Highlight, Sprite("SKIN02"));
            Assert.Equal(Highlight, Sprite("SkinColor1/Sprite (border)"));
            s.Do("tap SHOWDRESS", "tap PatternsTab");
            Assert.True(Scene.Active("DressColors"));
            Assert.Equal(Highlight, Sprite("DressColor2/Sprite (border)"));
            Assert.Equal(Highlight, Sprite("DRESSPATTERN01"));
            // Switching to a print swaps the face texture and resets _Color to white; the hair
            // button's sprite shows the red that was picked.
            s.Do("tap PrintsTab", "tap DRESSPRINT02", "tap SHOWHAIR");
            Assert.Equal("Print2", Mat(Doll.Dresses[2]).GetTexture("_FaceTex").name);
            Assert.Equal(Color.white, Mat(Doll.Dresses[2]).GetColor("_Color"));
            Near(Color.red, Sprite("HAIR01/Sprite (hair)"));
            // Choosing another hair moves the highlight off the old button.
            s.Do("tap HAIR00");
            Assert.Equal(Highlight, Sprite("HAIR00"));
            Assert.NotEqual(Highlight, Sprite("HAIR01"));
        }

        [Fact]
        public void ANewNameSavesADuplicateIsRefusedAndASlotIsSavedOver()
        {
            // A new name gets a slot labelled z_ plus the name, and its dress index is stored
            // under the name; the same name again is refused with a console message, while saving
            // over the existing slot changes its index without adding a second name.
            var s = Dress().Do("tap DRESS02", "tap SAVEDRESS", "tap SaveButton", "tap NewPrincess", "answer Anna");
            Assert.Equal("Anna", Scene.Text("z_Anna/Label"));
            Assert.Equal(2, PlayerPrefs.GetInt("AnnaDressIndex"));
            Assert.Contains("Duplicate name!", Output(s, "tap NewPrincess", "answer Anna"));
            s.Do("answer OK", "tap BackButton", "tap BTN_DATACLOSE", "tap DRESS01", "tap SAVEDRESS", "tap SaveButton", "tap z_Anna");
            Assert.Equal("Anna", PlayerPrefs.GetString("PrincessNames"));
            Assert.Equal(1, PlayerPrefs.GetInt("AnnaDressIndex"));
        }

        [Fact]
        public void ASavedPrincessLoadsBackAfterARestart()
        {
            // The outfit plus green shoes is saved under a new name; after a restart, loading it
            // brings back every part and returns the menu to TopChoices.
            var s = Dress().Do(Outfit).Do("tap SHOWSHOE", "touch ShoeColorPicker/Green", "tap SAVEDRESS", "tap SaveButton", "tap NewPrincess", "answer Belle");
            s = s.Restart("Princess").Do("tap DressButton", "tap SAVEDRESS", "tap LoadButton");
            Assert.Contains("Load Success", Output(s, "tap z_Belle", "answer OK"));
            AssertOutfit();
            Near(Color.green, Mat(Doll.Shoes[0]).color);
            Assert.True(Scene.Active("TopChoices"));
            Assert.False(Scene.Active("DataChoices"));
        }

        [Fact]
        public void SavingKeepsOneNameListAndTheKeysPerName()
        {
            Dress();
            // Each name is stored once, in first-save order; LastSavedPrincess follows the latest
            // save, and keys are prefixed by name, so saving the first name again after a hair
            // change updates only its own hair index.
            Doll.SaveData("Anna");
            Doll.SaveData("Belle");
            Doll.SetHairModel(2);
            Doll.SaveData("Anna");
            Assert.Equal("Anna,Belle", PlayerPrefs.GetString("PrincessNames"));
            Assert.Equal("Anna", PlayerPrefs.GetString("LastSavedPrincess"));
            Assert.Equal(2, PlayerPrefs.GetInt("AnnaHairIndex"));
            Assert.Equal(0, PlayerPrefs.GetInt("BelleHairIndex"));
            // An untouched doll saves a skin red of 0.78 and isPrint 1.
            Assert.Equal(0.78f, PlayerPrefs.GetFloat("AnnaSkinR"));
            Assert.Equal(1, PlayerPrefs.GetInt("AnnaisPrint"));
        }

        [Fact]
        public void ACancelledPromptSavesNothingAndNoSavesShowsTheEmptySlot()
        {
            // Cancelling the prompt saves nothing; the load list then shows a single placeholder
            // row without the tap component, so it cannot load anything.
            var s = Dress().Do("tap SAVEDRESS", "tap SaveButton", "tap NewPrincess", "answer cancel", "tap BackButton", "tap LoadButton");
            Assert.Equal("", PlayerPrefs.GetString("PrincessNames"));
            Assert.Equal("No Saves Available", Scene.Text("NewPrincess(Clone)/Label"));
            Assert.Null(Scene.Find("NewPrincess(Clone)").GetComponent<SendMessageOnTap>());
        }

        [Fact]
        public void TheBridgeSavesByPromptAndRefusesAnUnknownName()
        {
            var s = Dress().Do("tap DRESS01");
            // SaveDress and LoadDress open the name prompt, which the next step answers; an
            // unknown name reports Princess not found and leaves the current dress, index 2, in
            // place.
            Doll.SaveDress();
            s.Do("answer Cinderella");
            Assert.Equal(1, PlayerPrefs.GetInt("CinderellaDressIndex"));
            s.Do("tap DRESS02");
            Doll.LoadDress();
            Assert.Contains("Princess not found", Output(s, "answer Nobody"));
            Assert.Equal(2, Doll.DressIndex);
            s.Do("answer OK");
        }

        [Fact]
        public void DressModeTapRotatesDragSpinsAndZoomMovesTheDoll()
        {
            var s = Dress();
            var doll = Scene.Find("AllPrincess").transform;
            Assert.Equal("PrincessHoldPos", doll.parent.name);
            // A touch starts the doll turning and a second touch stops it, which is checked by the
            // angle staying the same over 5 frames; a drag turns it directly.
            s.Do("touch AllPrincess", "frames 10");
            Assert.True(doll.localEulerAngles.y > 1);
            s.Do("touch AllPrincess");
            float y = doll.localEulerAngles.y;
            s.Do("frames 5");
            Assert.Equal(y, doll.localEulerAngles.y);
            s.Do("drag AllPrincess 100 0");
            Assert.NotEqual(y, doll.localEulerAngles.y);
            // The zoom buttons move the doll between the hold and head positions; pinch 20 in
            // camera mode scales it to 1.2, and dragging the balloon moves the holder.
            s.Do("tap ZoomHead", "frames 1");
            Assert.Equal("PrincessHeadPos", doll.parent.name);
            s.Do("tap ZoomBody", "frames 1", "tap CameraButton", "pinch 20");
            Assert.Equal("PrincessHoldPos", doll.parent.name);
            Assert.Equal(1.2f, doll.localScale.x, 3);
            var hold = doll.parent.localPosition;
            s.Do("drag BalloonHit 0 60");
            Assert.NotEqual(hold, doll.parent.localPosition);
        }

        [Fact]
        public void APhotoIsPreviewedAndSavedToTheGallery()
        {
            var s = Dress();
            // The gallery folder is pointed into the scene's data folder so the saved photo can be
            // found there.
            Prime31.EtceteraAndroid.galleryFolder = Path.Combine(s.data, "Gallery");
            s.Do("tap CameraButton", "tap Photo", "frames 3");
            Assert.True(Scene.Active("PhotoPreview") && Scene.Active("WhiteFlash"));
            s.Do("tap SaveLocal", "frames 2");
            Assert.False(Scene.Active("WhiteFlash"));
            Assert.True(File.Exists(Path.Combine(s.data, "Gallery", "DressDesignAR Princess.png")));
            Assert.True(Scene.Active("Saved"));
        }

        [Fact]
        public void InPlayModeTheDollWalksToATouchAndIdles()
        {
            var s = Play();
            var doll = Scene.Find("AllPrincess").transform;
            var anim = doll.GetComponent<Animation>();
            // Play mode starts the doll at the origin at scale 3; a touch on the walk spot starts
            // the walk and hides the prompt, and within 2 seconds the doll is within 0.5 of (4, 0,
            // 3) and idling.
            Assert.Equal(Vector3.zero, doll.position);
            Assert.Equal(3, doll.localScale.x);
            s.Do("touch WalkSpot");
            Assert.True(anim.IsPlaying("walk"));
            Assert.False(Scene.Active("TouchHere"));
            s.Do("wait 2");
            Assert.True(Vector3.Distance(new Vector3(4, 0, 3), doll.position) < 0.5f);
            Assert.True(anim.IsPlaying("idle_02"));
        }

        [Fact]
        public void EffectsAndActionsChangeInPlayMode()
        {
            // Effect 2 plays DanceMusic2, spawns bubbles and highlights its button; NextEffect
            // resets confettiIndex to 0, removes the bubbles and stops the music.
            var s = Play().Do("tap EFFECT02");
            var play = Scene.Find("Playing").GetComponent<PlayController>();
            var anim = Scene.Find("AllPrincess").GetComponent<Animation>();
            Assert.Equal("DanceMusic2", play.GetComponent<AudioSource>().clip.name);
            Assert.True(Scene.Active("Bubbles(Clone)"));
            Assert.Equal(Highlight, Sprite("EFFECT02"));
            s.Do("tap NextEffect");
            Assert.Equal(0, play.confettiIndex);
            Assert.False(Scene.Active("Bubbles(Clone)"));
            Assert.False(play.GetComponent<AudioSource>().isPlaying);
            s.Do("tap ACTION02");
            Assert.True(anim.IsPlaying("wave"));
            // NextAction moves from wave to jump, and the selected effects tab takes the FFA5A5
            // tint.
            s.Do("tap NextAction", "tap EffectsTab");
            Assert.True(anim.IsPlaying("jump"));
            Assert.Equal(new Color32(0xFF, 0xA5, 0xA5, 0xFF), (Color32)Sprite("EffectsTab"));
        }

        [Fact]
        public void TheDiscoFloorRedrawsWithASingleColour()
        {
            var s = new Scene("Princess");
            var floor = Scene.Find("DiscoFloor");
            // With only one possible colour the redraw still has to finish, so the step runs on a
            // task with a 10-second limit; the test fails instead of hanging, and then every pixel
            // is expected to be red.
            floor.GetComponent<DiscoFloor>().possColors = new[] { Color.red };
            Assert.True(Task.Run(() => s.Do("wait 1.1")).Wait(10000), "the floor's redraw never ends");
            Assert.All(((Texture2D)floor.GetComponent<Renderer>().sharedMaterial.mainTexture).GetPixels(), p => Assert.Equal(Color.red, p));
        }

        [Fact]
        public void TrackingResetsTheDollInPlayAndNoTargetShowsTheWarning()
        {
            var s = Play();
            var doll = Scene.Find("AllPrincess").transform;
            // The warning shows before any target is found; finding one puts a doll that has
            // walked back at the origin and hides the warning, and losing it shows the warning
            // again.
            Assert.True(Scene.Active("NoTrackerWarning"));
            s.Do("touch WalkSpot", "wait 1", "track ImageTarget found");
            Assert.Equal(Vector3.zero, doll.position);
            Assert.False(Scene.Active("NoTrackerWarning"));
            s.Do("track ImageTarget lost");
            Assert.True(Scene.Active("NoTrackerWarning"));
        }
    }
}
