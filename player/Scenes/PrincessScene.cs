// Scene "Princess": the dress-up doll with its choices, saves, play mode and photo, as its scene file and inspector would hold them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Vuforia;
using static StandInPlayer.Kit;

namespace StandInPlayer
{
    [Player.Scene("Princess")]
    public static class PrincessScene
    {
        /// The colour buttons and the picker textures' texels, left to right; a picker's children of these names mark where each texel lies.
        public static readonly string[] ColorNames = { "Red", "Green", "Blue", "Yellow" };
        /// <summary>
        /// Each index refers to the same colour here and in ColorNames, and Picker and ColorButtons
        /// read both arrays by the same i. ColorButtons walks i up to Colors.Length and reads
        /// ColorNames[i] at each step, so ColorNames must be at least as long as Colors or that
        /// lookup throws IndexOutOfRangeException.
        /// </summary>
        public static readonly Color[] Colors = { Color.red, Color.green, Color.blue, Color.yellow };
        /// <summary>
        /// Each entry becomes a looping clip on the doll and one ACTION choice (ACTION00 to
        /// ACTION03). PlayController.actions gets a copy of the same list, so the choices and the
        /// list share both length and order.
        /// </summary>
        public static readonly string[] Actions = { "idle_02", "dance", "wave", "jump" };

        /// <summary>
        /// Creates each object before any component that points at it. handler.play and most
        /// DressController fields are filled near the end because the PlayController and
        /// DressController they refer to only exist after the DressupHandler is built.
        /// </summary>
        public static void Build(string scene)
        {
            Add<LanguageAssets>(Go("LanguageAssets"), l => l.subDictionaryKey = "princess");
            var arCam = Camera("ARCamera", true);
            // At (0, 6, -8), looking at the origin, the camera sits 6 units up and 8 back, so it
            // tilts down at atan(6/8), about 37 degrees.
            arCam.transform.position = new Vector3(0, 6, -8);
            arCam.transform.LookAt(Vector3.zero);
            // The hold and head points are children of the camera, so they follow it as it moves;
            // DressController receives them as princessHoldPos and princessHeadPos further down.
            var hold = Go("PrincessHoldPos", arCam.gameObject);
            hold.transform.localPosition = new Vector3(0, 0, 1.229432f);
            var head = Go("PrincessHeadPos", arCam.gameObject);
            head.transform.localPosition = new Vector3(0, -1, 0.6024181f);
            var cull = Go("CullField");
            var whiteFlash = Go("WhiteFlash", null, false);
            // The flash sprite sits on the same object as WhiteFlash. That object is also passed
            // to PlayController and SocialPictureSharing, and the ClosePhoto button hides it.
            Add<WhiteFlash>(whiteFlash, w => w.flash = Add<UISprite>(whiteFlash, f => f.spriteName = "white"));

            // the image target with the floor and the party scenery
            var target = Go("ImageTarget");
            Add<TrackableBehaviour>(target);
            Add<ModifiedTrackableEventHandler>(target);
            Add<BoxCollider>(Go("Ground", target), c => c.size = new Vector3(40, 0.1f, 40));
            Go("WalkSpot", target).transform.localPosition = new Vector3(4, 0, 3);
            var disco = Go("DiscoFloor", target);
            // The floor and ChangeDiscoFloorColors-free DiscoFloor get a reference to the shared
            // Colors array, not a copy, so an edit to PrincessScene.Colors also changes the
            // floor's possible colours.
            Add<DiscoFloor>(disco, d => { d.colorLayerRend = Add<MeshRenderer>(disco); d.possColors = Colors; });
            var panes = Go("DiscoPanes", target);
            for (int i = 0; i < 4; i++) Add<MeshRenderer>(Go("Pane" + i, panes));
            Add<ChangeDiscoFloorColors>(panes, c => c.colorChangeRate = 1);
            var balloon = Prefab("Balloon");
            Add<MeshRenderer>(balloon);
            Add<AudioSource>(balloon);
            // The balloon prefab carries its own pop particles and pop sound; the spawner only
            // holds the prefab.
            Add<Balloon>(balloon, b => { b.popParticles = Prefab("PopParticles"); b.popSounds = new[] { new AudioClip { name = "Pop" } }; });
            var spawner = Go("BalloonSpawner", target);
            spawner.transform.localPosition = new Vector3(0, 4, 0);
            Add<BalloonSpawner>(spawner, s => s.balloonPrefab = balloon);
            var ball = Go("BeachBall", target);
            ball.transform.localPosition = new Vector3(-4, 0.5f, 2);
            // Gravity is switched off on the beach ball, so its Rigidbody falls only if a script
            // moves it.
            Add<Rigidbody>(ball, r => r.useGravity = false);
            Add<SphereCollider>(ball);
            Add<BeachBall>(ball);
            var lights = Go("PartyLights", target);
            Add<CycleActive>(lights, c => c.cycleObjects = Enumerable.Range(0, 3).Select(i => Go("Light" + i, lights)).ToArray());

            // the doll
            var doll = Go("AllPrincess");
            var anim = Add<Animation>(doll);
            // Seven clips are added: the four Actions plus idle_01, walk and twirl, all looping.
            // Every name in the MenuStage cycleAnimations (idle_01, twirl, idle_02) is one of
            // these seven.
            foreach (var clip in Actions.Concat(new[] { "idle_01", "walk", "twirl" })) anim.AddClip(new AnimationClip { wrapMode = WrapMode.Loop }, clip);
            // The agent starts disabled. PlayController and DressController share this one agent.
            var agent = Add<NavMeshAgent>(doll, a => a.enabled = false);
            var hand = Go("BalloonHit", doll);
            // With the collider's default zero centre and a local y of 0.8, the 1.6-tall box spans
            // 0 to 1.6 above the doll's origin.
            hand.transform.localPosition = new Vector3(0, 0.8f, 0);
            Add<BoxCollider>(hand, c => c.size = new Vector3(0.6f, 1.6f, 0.6f));
            var stage = Go("MenuStage", target);
            Add<Princess_CycleActive>(stage, c =>
            {
                // There are three spots and three cycleAnimations, so each spot has one animation
                // at the same index.
                c.cycleObjects = Enumerable.Range(0, 3).Select(i => Go("Spot" + i, stage)).ToArray();
                c.cycleAnimations = new[] { "idle_01", "twirl", "idle_02" };
                c.animationObject = doll;
            });
            // Builds n children of the doll named name0, name1 and so on. Each gets a MeshRenderer
            // whose material gets a "_FaceTex" texture named namePrint plus the index. Only the
            // first part gets true as the third Go argument (i == 0). For example, Parts("Dress",
            // 3) gives Dress0, Dress1 and Dress2, textured DressPrint0 to DressPrint2.
            GameObject[] Parts(string name, int n) => Enumerable.Range(0, n).Select(i =>
            {
                var r = Add<MeshRenderer>(Go(name + i, doll, i == 0));
                // Reading Renderer.material gives each part its own material instance, so the
                // textures set here do not touch a shared material.
                r.material.SetTexture("_FaceTex", Tex(name + "Print" + i));
                return r.gameObject;
            }).ToArray();
            var handler = Add<DressupHandler>(doll, d =>
            {
                d.Dresses = Parts("Dress", 3);
                d.Hairs = Parts("Hair", 3);
                d.Shoes = Parts("Shoe", 1);
                d.Skin = Add<MeshRenderer>(Go("Body", doll)).gameObject;
                d.faces = Enumerable.Range(0, 3).Select(i => (Texture)Tex("Face" + i)).ToArray();
                d.DressTextures = Enumerable.Range(0, 3).Select(i => (Texture)Tex("Pattern" + i)).ToList();
                d.DressTexturePrints = Enumerable.Range(0, 3).Select(i => (Texture)Tex("Print" + i)).ToList();
                d.DefaultDressTexturePrints = new List<Texture>();
                // The selections start at index 0, which is the part that Parts created with true
                // as its third Go argument.
                d.DressIndex = d.HairIndex = d.ShoeIndex = 0;
                d.activeDressColor = d.activeDress2Color = d.activeHairColor = d.activeShoeColor = Color.white;
                d.activeSkinTone = new Color(0.78f, 0.66f, 0.55f);
                d.tutorialHand = Go("TutorialHand", doll);
            });

            // the UI, away from the world so its rays meet only its own colliders
            var ui = Go("UI Root");
            ui.transform.position = new Vector3(0, 100, 0);
            Add<UIRoot>(ui);
            Add<UIPanel>(ui);
            var uiCam = UICamera(ui);
            var menu = Go("Menu", ui);
            var tutorial = Go("Tutorial", ui, false);
            var dressUI = Go("DressUI", ui, false);
            Add<HideOnStateNew>(dressUI, h => h.hideOnState = UIController.GameState.Play);
            var playUI = Go("PlayUI", ui, false);
            Add<HideOnStateNew>(playUI, h => h.hideOnState = UIController.GameState.Dress);
            var dressing = Go("Dressing", doll, false);
            var playing = Go("Playing", doll, false);
            // Makes four mode buttons: Dress and Play on the menu, a Play button in the dress UI,
            // and a Dress button in the play UI. For example, (dressUI, false) gives a PlayButton
            // in dressUI. It switches to Play, shows playUI and the doll's Playing child, and
            // hides menu, stage, dressUI and Dressing.
            foreach (var (m, dress) in new[] { (menu, true), (menu, false), (dressUI, false), (playUI, true) })
            {
                var b = Button(m, dress ? "DressButton" : "PlayButton");
                Add<ChangeStateOnClick>(b, c => c.newState = dress ? UIController.GameState.Dress : UIController.GameState.Play);
                HideShow(b, dress ? new[] { dressUI, dressing } : new[] { playUI, playing }, menu, stage, dress ? playUI : dressUI, dress ? playing : dressing);
            }

            // dress mode: the choice panels
            var top = Go("TopChoices", dressUI);
            // The button names (SHOWDRESS and the others) are the strings that Choice describes
            // UIController.MakeSelection parsing.
            foreach (var c in new[] { "SHOWDRESS", "SHOWHAIR", "SHOWSKIN", "SHOWSHOE", "SAVEDRESS" }) Choice(top, c);
            // Only the HIDECHOICES button is kept, for UIController.hideChoiceToggle.
            var hideToggle = Choice(dressUI, "HIDECHOICES");
            Choice(dressUI, "SHOWCHOICES");
            var lower = Sprite(dressUI, "LowerBackground", "background").gameObject;
            var dressChoices = Go("DressChoices", dressUI);
            var styles = Go("Styles", dressChoices);
            var patterns = Go("Patterns", dressChoices, false);
            var prints = Go("Prints", dressChoices, false);
            var colors = Go("DressColors", dressChoices, false);
            Add<CheckIfPattern>(dressChoices, c =>
            {
                c.styleButton = styles; c.patternButton = patterns; c.printsButton = prints; c.colorSelection = colors;
                c.styleText = Label(dressChoices, "StyleText", "Choose a dress");
                c.patternText = Label(dressChoices, "PatternText", "Choose a pattern to colour it");
                c.printText = Label(dressChoices, "PrintText", "Choose a print");
            });
            // Three tab buttons; each shows its own panel and hides the other two. For example,
            // PatternsTab shows patterns and hides styles and prints.
            foreach (var tab in new[] { styles, patterns, prints })
                HideShow(Button(dressChoices, tab.name + "Tab"), new[] { tab }, new[] { styles, patterns, prints }.Where(p => p != tab).ToArray());
            Choices(styles, "DRESS", 3, GroupHighlight.Group.DressStyle);
            Choices(patterns, "DRESSPATTERN", 3, GroupHighlight.Group.DressPatternStyle);
            Choices(prints, "DRESSPRINT", 3, GroupHighlight.Group.DressPrintStyle);
            // Two rows of four colour buttons share the DressColors panel: one row for the primary
            // colour and one for the secondary. Their pickers sit at local y -0.5 and -0.7.
            ColorButtons(colors, "DressColor", ColorButtonPicker.ColorType.DressPrimary);
            ColorButtons(colors, "Dress2Color", ColorButtonPicker.ColorType.DressSecondary);
            Picker(colors, "DressColorPicker", -0.5f);
            Picker(colors, "DressColor2Picker", -0.7f);
            var hairChoices = Go("HairChoices", dressUI, false);
            // Each HAIR choice gets a hair sprite child.
            foreach (var b in Choices(hairChoices, "HAIR", 3, GroupHighlight.Group.HairStyle)) Sprite(b, "Sprite (hair)", "hair");
            ColorButtons(hairChoices, "HairColor", ColorButtonPicker.ColorType.Hair);
            Picker(hairChoices, "ColorPicker", -0.6f);
            var skinChoices = Go("SkinChoices", dressUI, false);
            Choices(skinChoices, "SKIN", 3, GroupHighlight.Group.FaceStyle);
            ColorButtons(skinChoices, "SkinColor", ColorButtonPicker.ColorType.Skin);
            Picker(skinChoices, "SkinColorPicker", -0.6f);
            var shoeChoices = Go("ShoeChoices", dressUI, false);
            Picker(shoeChoices, "ShoeColorPicker", -0.6f);
            // Makes eight buttons that call the handler. For example, (styles, "DressModel") with
            // "Next" gives a NextDressModel button on the styles panel that calls
            // SetNextDressModel.
            foreach (var (panel, what) in new[] { (styles, "DressModel"), (patterns, "DressTexture"), (hairChoices, "HairModel"), (skinChoices, "Face") })
                foreach (var way in new[] { "Next", "Prev" }) Button(panel, way + what, handler, "Set" + way + what);

            // dress mode: zoom and the camera mode with its photo button
            var dressController = Add<DressController>(dressing);
            SendOnTap(top, "ZoomHead", dressing, "ZoomHead");
            SendOnTap(top, "ZoomBody", dressing, "ZoomBody");
            var cameraMode = Go("CameraMode", dressUI, false);
            Button(cameraMode, "Photo", dressController, "TakeScreenShot");
            var dressPanels = new[] { top, lower, dressChoices, hairChoices, skinChoices, shoeChoices };
            // The camera button hides all six dress panels. CloseCamera restores only top, lower
            // and dressChoices, so the hair, skin and shoe panels stay hidden after the camera
            // closes.
            HideShow(Button(top, "CameraButton"), new[] { cameraMode }, dressPanels);
            HideShow(Button(cameraMode, "CloseCamera"), new[] { top, lower, dressChoices }, cameraMode);

            // saving and loading princesses
            var data = Go("DataChoices", ui, false);
            var grid = Go("Grid", data);
            // The NewPrincess slot sends SavePrincessSlot to the DataChoices object.
            // DataController also receives this slot as NewPrincessButton.
            var slot = SendOnTap(grid, "NewPrincess", data, "SavePrincessSlot");
            Label(slot, "Label");
            Add<PrincessSaveNode>(slot);
            Add<DataController>(data, d =>
            {
                d.NewPrincessButton = slot;
                d.mUiGrid = Add<UIGrid>(grid);
                d.mUiDragPanel = Add<UIScrollView>(data);
                d.TempButtons = new List<GameObject>();
                d.introInfo = Label(data, "Intro", "Save your princess or load a saved one").gameObject;
                // The Save, Load and Back buttons send their messages to the same DataChoices
                // object that holds DataController.
                d.saveButtonTop = SendOnTap(data, "SaveButton", data, "OnSaveButton");
                d.loadButtonTop = SendOnTap(data, "LoadButton", data, "OnLoadButton");
                d.backButton = SendOnTap(data, "BackButton", data, "GoBack");
                d.closeButton = Choice(data, "BTN_DATACLOSE");
                d.saveButtonBottom = Label(data, "SaveHint", "Tap a name to save over it").gameObject;
                d.loadButtonBottom = Label(data, "LoadHint", "Tap a name to load it").gameObject;
            });

            // play mode
            var effectsTab = Add<UISprite>(SendOnTap(playUI, "EffectsTab", playing, "SelectEffect"), t => t.spriteName = "tab");
            var actionsTab = Add<UISprite>(SendOnTap(playUI, "ActionsTab", playing, "SelectAction"), t => t.spriteName = "tab");
            // There are three EFFECT choices, matching the three entries in confettiEffects and in
            // danceMusics.
            Choices(playUI, "EFFECT", 3, GroupHighlight.Group.Effects);
            Choices(playUI, "ACTION", Actions.Length, GroupHighlight.Group.Actions);
            Add<AudioSource>(playing, a => a.playOnAwake = false);
            var play = Add<PlayController>(playing, p =>
            {
                p.doll = doll.transform; p.dollAnim = anim; p.dollAgent = agent; p.arCam = arCam;
                // The effects and the musics are index-aligned lists of three each, both starting
                // with an empty choice (NoEffect, Quiet).
                p.confettiEffects = new[] { "NoEffect", "Confetti", "Bubbles" }.Select(n => Prefab(n)).ToArray();
                p.danceMusics = new[] { "Quiet", "DanceMusic1", "DanceMusic2" }.Select(n => new AudioClip { name = n }).ToArray();
                p.actions = Actions.ToList();
                p.effectsHighlight = effectsTab; p.actionsHighlight = actionsTab;
                p.walkHighlight = Label(playUI, "TouchHere", "Touch the floor to walk").gameObject;
                p.cullField = cull; p.whiteFlash = whiteFlash;
            });
            Button(playUI, "NextEffect", play, "NextConfetti");
            Button(playUI, "NextAction", play, "NextAction");
            Button(playUI, "PlayPhoto", play, "TakeScreenShot");
            // These links go back into objects built earlier, so they can only be set now that
            // PlayController and DressController exist. playLights is an empty array, not null.
            handler.play = play;
            handler.dressModeObject = dressController;
            handler.HairPanel = hairChoices;
            dressController.doll = doll; dressController.princessHoldPos = hold.transform; dressController.princessHeadPos = head.transform;
            dressController.playLights = new GameObject[0]; dressController.UICam = uiCam; dressController.dollAgent = agent;
            dressController.cameraModeObject = cameraMode; dressController.cullField = cull;

            Add<UIController>(Go("UIController", ui), u =>
            {
                u.hairChoices = hairChoices; u.dressChoices = dressChoices; u.shoeChoices = shoeChoices; u.skinChoices = skinChoices;
                u.dataChoices = data; u.topChoices = top; u.hideChoiceToggle = hideToggle; u.lowerBackground = lower;
                // UIController.doll is the DressupHandler, not the doll's GameObject.
                u.dressUI = dressUI; u.doll = handler; u.uiCam = uiCam.GetComponent<UICamera>();
            });
            Add<CameraController>(Go("CameraController"), c =>
            {
                c.tutorialMenu = tutorial; c.playController = play; c.arCamera = arCam.gameObject; c.mainMenu = menu;
                // The no-tracker warning sits in the play UI and starts inactive.
                c.NoTrackerWarning = Label(playUI, "NoTrackerWarning", "Point the camera at the puzzle").gameObject;
                c.NoTrackerWarning.SetActive(false);
            });

            // the photo: capture, preview, save to the gallery
            var preview = Go("PhotoPreview", ui, false);
            // The border is hidden at once after it is created.
            var border = Sprite(ui, "PhotoBorder", "border").gameObject;
            border.SetActive(false);
            var photoButtons = Go("PhotoButtons", ui, false);
            var sharing = Add<SocialPictureSharing>(Go("SocialPictureSharing", ui), s =>
            {
                s.uiRoot = ui.GetComponent<UIRoot>();
                s.screenshotPreviewObject = preview;
                s.screenshotPreviewObjectTex = Add<UITexture>(preview);
                s.screenshotBorder = border;
                s.buttonFunctions = photoButtons;
                s.savePending = Label(ui, "Saving", "Saving...").gameObject;
                s.saveSuccessful = Label(ui, "Saved", "Saved to your gallery").gameObject;
                // Both save-status labels start inactive.
                s.savePending.SetActive(false);
                s.saveSuccessful.SetActive(false);
                s.shutterSound = new AudioClip { name = "Shutter" };
                s.watermark = Tex("Watermark");
                s.whiteFlash = whiteFlash;
            });
            Button(photoButtons, "SaveLocal", sharing, "SaveLocal");
            // ClosePhoto calls ClosePrompt and hides the preview, the border and the white flash,
            // while showing nothing.
            HideShow(Button(photoButtons, "ClosePhoto", sharing, "ClosePrompt"), new GameObject[0], preview, border, whiteFlash);
        }

        /// A button with the app's PrincessHideShow: shows and hides these objects themselves, at once.
        static void HideShow(GameObject button, GameObject[] show, params GameObject[] hide)
        {
            // hideThese and showThese get the same empty array, and a delay of zero, so only
            // showSingle and hideSingle carry objects.
            Add<PrincessHideShow>(button, h => { h.hideThese = h.showThese = new GameObject[0]; h.showAfterSeconds = 0; h.showSingle = show; h.hideSingle = hide; });
        }

        /// <summary>
        /// Makes a 2 by 2 texture whose pixels are never set here; only its name is meaningful to
        /// the scene.
        /// </summary>
        static Texture2D Tex(string name) { return new Texture2D(2, 2) { name = name }; }

        /// A choice button: its name is what UIController.MakeSelection parses.
        static GameObject Choice(GameObject parent, string name)
        {
            var b = Button(parent, name);
            Add<UISprite>(b, s => s.spriteName = "button");
            Add<UIButtonChoice>(b);
            return b;
        }

        /// <summary>
        /// Names each choice with the prefix and a two-digit index, so "HAIR" with i = 1 gives
        /// "HAIR01", and an index of 100 or more would give three digits. Each choice is tagged
        /// with its GroupHighlight group, and the array comes back in index order.
        /// </summary>
        static GameObject[] Choices(GameObject parent, string prefix, int count, GroupHighlight.Group group)
        {
            return Enumerable.Range(0, count).Select(i =>
            {
                var b = Choice(parent, prefix + i.ToString("00"));
                Add<GroupHighlight>(b, g => g.mGroup = group);
                return b;
            }).ToArray();
        }

        /// <summary>
        /// Creates a button that, when tapped, sends message to receiver, and returns that button.
        /// </summary>
        static GameObject SendOnTap(GameObject parent, string name, GameObject receiver, string message)
        {
            var b = Button(parent, name);
            Add<SendMessageOnTap>(b, s => { s.messageReceiver = receiver; s.message = message; });
            return b;
        }

        /// <summary>
        /// Makes one button per colour, named name0 to name3. Each button's sprite is tinted with
        /// Colors[i], uses ColorNames[i] as its sprite name, and gets a border child and a
        /// ColorButtonPicker of the given type.
        /// </summary>
        static void ColorButtons(GameObject parent, string name, ColorButtonPicker.ColorType type)
        {
            for (int i = 0; i < Colors.Length; i++)
            {
                var b = Button(parent, name + i);
                var c = Colors[i];
                Add<UISprite>(b, s => { s.color = c; s.spriteName = ColorNames[i]; });
                Sprite(b, "Sprite (border)", "border");
                Add<ColorButtonPicker>(b, p => p.mColorType = type);
            }
        }

        /// A colour picker strip: a collider whose texture holds one texel per colour, with a marker child over each.
        static void Picker(GameObject parent, string name, float y)
        {
            var picker = Go(name, parent);
            picker.transform.localPosition = new Vector3(0, y, 1);
            // The strip is scaled to 0.8 wide and 0.1 tall, so its unit-sized collider and marker
            // layout are squeezed by the same amount.
            picker.transform.localScale = new Vector3(0.8f, 0.1f, 1);
            Add<BoxCollider>(picker, c => c.size = new Vector3(1, 1, 0.01f));
            // The texture is Colors.Length texels wide and one high, so SetPixels gets exactly
            // width times height colours and fills them from left to right.
            var tex = new Texture2D(Colors.Length, 1) { name = name };
            tex.SetPixels(Colors);
            tex.Apply();
            Add<MeshRenderer>(picker).material.mainTexture = tex;
            for (int i = 0; i < Colors.Length; i++)
                Go(ColorNames[i], picker).transform.localPosition = new Vector3((i + 0.5f) / Colors.Length - 0.5f, 0, 0);
        }
    }
}
