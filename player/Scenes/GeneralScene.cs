// The general AR/VR viewer scenes (one scene file each, the same build): an image target with the
// puzzle's nodes, the general viewer, the VR look-around mode, the AR pause screen and a VCard.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static StandInPlayer.Kit;

namespace StandInPlayer
{
    /// <summary>
    /// Seven scene names share one Build. Each name is passed in and picks its nodes from Nodes,
    /// and none has a build index.
    /// </summary>
    [Player.Scene("Dinosaurs")] [Player.Scene("SeaLife")] [Player.Scene("Safari")] [Player.Scene("Construction")]
    [Player.Scene("Football")] [Player.Scene("USA")] [Player.Scene("Picnic")]
    public static class GeneralScene
    {
        /// Each scene's nodes (objectName, the fun fact the inspector holds), objectIndex by order.
        public static readonly Dictionary<string, (string name, string fact)[]> Nodes = new Dictionary<string, (string, string)[]>
        {
            { "Dinosaurs", new[] { ("Triceratops", "Triceratops had three horns."), ("Tyrannosaurus", "Tyrannosaurus had teeth as long as bananas."), ("Stegosaurus", "Stegosaurus had a brain the size of a walnut.") } },
            { "SeaLife", new[] { ("Shark", "Sharks never run out of teeth."), ("Octopus", "An octopus has three hearts.") } },
            { "Safari", new[] { ("Lion", "A lion's roar can be heard 8 km away."), ("Elephant", "Elephants can't jump.") } },
            { "Construction", new[] { ("Bulldozer", "A bulldozer pushes earth with its blade."), ("Dump Truck", "A dump truck tips its load out of the back.") } },
            { "Football", new[] { ("Quarterback", "The quarterback throws the ball."), ("Goal Post", "A field goal must pass between the goal posts.") } },
            { "USA", new[] { ("Texas", "Texas is the second largest state."), ("New York", "New York City was the first capital.") } },
            { "Picnic", new[] { ("Basket", "A picnic basket keeps the food together."), ("Watermelon", "A watermelon is 92% water.") } },
        };

        /// <summary>
        /// Order matters here: screen_GUI must exist before the viewer and the VCard use it. The
        /// data objects, viewer and tutorial must exist before VRMode reads them.
        /// </summary>
        public static void Build(string scene)
        {
            var uiRoot = SceneRoot(scene);
            // the shipped scene loads its art from the bundle the main menu downloaded; opened directly, the editor's copy holds it
            var bundled = AssetBundleReference.i != null && AssetBundleReference.i.bundle != null;
            // The bundle check decides much below. When bundled, the platter list stays empty and
            // the viewer loads from the bundle. Otherwise both are built here from the node names.
            var c = Add<GeneralScene_Controller>(Go("GeneralScene_Controller"), g => { g.loadAssetsWithAssetBundle = bundled; g.toggleFog = true; });
            var arCamera = c.arCamera = Camera("ARCamera", true);
            arCamera.transform.position = new Vector3(0, 0, -10);

            // the image target: its platters show while it is tracked
            var target = Go("ImageTarget");
            Add<Vuforia.TrackableBehaviour>(target);
            Add<PuzzleTrackingController>(target);
            var platters = Go("Platters", target);
            Add<GeneralScene_TogglePlatters>(target, t => t.plattersObject = platters);
            c.platterParent = Go("PlatterParent", platters).transform;
            c.openViewerCollider = Go("CenterPlatter", platters);
            c.openViewerCollider.transform.localPosition = new Vector3(0, 1, 0);
            // The center platter sits one unit up with a collider 2 units on each side.
            Add<BoxCollider>(c.openViewerCollider, b => b.size = Vector3.one * 2);
            c.openViewerTapMe = Go("TapMe", c.openViewerCollider);
            Label(c.openViewerTapMe, "Label", "Tap me!");
            var names = Nodes[scene];
            var labels = new List<UILabel>();
            // One node per Nodes entry, with its index as objectIndex. x = (i - (n-1)/2) * 3
            // centers the row at y -2: three nodes land at -3, 0 and 3, two at -1.5 and 1.5.
            c.dataObjects = names.Select((n, i) =>
            {
                var node = Go(n.name, platters);
                node.transform.localPosition = new Vector3((i - (names.Length - 1) / 2f) * 3, -2, 0);
                Add<BoxCollider>(node);
                labels.Add(Label(node, "Label", n.name));
                // funFactKey drops the spaces, so "Dump Truck" gives "DumpTruck_FunFact", the same
                // key BundleArt gives that node's jigsaw fun fact.
                var data = Add<NodeData>(node, d => { d.objectName = n.name; d.funFact = n.fact; d.objectIndex = i; d.funFactKey = Key(n.name) + "_FunFact"; });
                Add<Node>(node, x => x.myNodeData = data);
                return data;
            }).ToList();
            // The first node is the starting node.
            c.startingNode = c.dataObjects[0].GetComponent<Node>();
            c.coloredLabels = labels.ToArray();
            // particles and vineObjects share one empty array.
            c.particles = c.vineObjects = new GameObject[0];
            // When not bundled, each node gets one AudioSource object, Platter_<key>, under
            // PlatterParent, in node order.
            c.platters = bundled ? new GameObject[0] : names.Select(n => Add<AudioSource>(Go("Platter_" + Key(n.name), c.platterParent.gameObject)).gameObject).ToArray();
            c.texturePlatforms = new Renderer[0];

            // the screens
            c.screen_GUI = Go("GUI", uiRoot);
            Button(c.screen_GUI, "HelpButton", c, "ShowHelp");
            Button(c.screen_GUI, "VRButton", c, "VRMode");
            Button(c.screen_GUI, "MenuButton", c, "ReturnToMainMenu");
            c.screen_Tutorial = Go("Tutorial", uiRoot);
            Label(c.screen_Tutorial, "Text", "Point your camera at the puzzle and tap an animal.");
            ShowHide(c.screen_Tutorial, "CloseButton", null, new[] { c.screen_Tutorial });
            c.tutorialFinger_AR = Go("TutorialFinger", c.screen_GUI, false);
            c.tutorialFingers_VR = new GameObject[0];
            c.loadingScreen = Go("Loading", uiRoot, false);
            // ARDepthCull has no parent.
            c.ARDepthCull = Go("ARDepthCull", null, false);
            c.screen_Pause = PauseScreen(uiRoot, c);
            // keys is null when bundled, which switches the viewer to bundle loading; otherwise it
            // holds each node's name without spaces.
            c.viewer = GeneralViewer(uiRoot, c, bundled ? null : names.Select(n => Key(n.name)).ToArray());
            c.vrModeObject = VRMode(uiRoot, c);
            VCard(c.screen_GUI, uiRoot, scene);
        }

        /// What every viewer scene holds: its music, its texts and the UI root (at the height the VR d-pad reads).
        public static GameObject SceneRoot(string scene)
        {
            // The music loops, and LanguageAssets gets the scene name as its sub-dictionary key.
            var music = Go("AppMusic");
            Add<AudioSource>(music, a => a.loop = true);
            Add<AppMusic>(music);
            Add<LanguageAssets>(Go("LanguageAssets"), l => l.subDictionaryKey = scene);
            var uiRoot = Go("UI Root");
            uiRoot.transform.position = new Vector3(0, 100, 0);
            Add<UIRoot>(uiRoot);
            Add<UIPanel>(uiRoot);
            // The UI camera sits one unit behind the root in local z.
            UICamera(uiRoot).transform.localPosition = new Vector3(0, 0, -1);
            return uiRoot;
        }

        static GameObject PauseScreen(GameObject uiRoot, GeneralScene_Controller c)
        {
            var pause = Go("PauseScreen", uiRoot, false);
            var p = pause.AddComponent<ARPauseScreenController>();
            p.screen_Instructions = Go("Instructions", pause);
            p.label_InstructionsSecondsLabel = Label(p.screen_Instructions, "Text", "Find the puzzle, or switch to digital mode in # seconds.");
            Button(p.screen_Instructions, "StartButton", p, "StartCountdown");
            p.countdownTimerObject = Go("Countdown", pause);
            p.sprite_TimerFill = Sprite(p.countdownTimerObject, "TimerFill", "fill");
            p.label_TimerLabel = Label(p.countdownTimerObject, "Timer");
            Add<Animation>(p.label_TimerLabel.gameObject);
            p.screen_SendingYouToDigitalMode = Go("SendingToDigitalMode", pause);
            Label(p.screen_SendingYouToDigitalMode, "Text", "Sending you to digital mode...");
            // The button calls SwitchToDigitalMode. The scene controller and "VRMode" are stored
            // as that screen's message target and message.
            p.switchToDigitalModeButton = Button(pause, "DigitalModeButton", p, "SwitchToDigitalMode");
            p.switchToDigitalModeMessageTarget = c.gameObject;
            p.switchToDigitalModeMessage = "VRMode";
            return pause;
        }

        /// <summary>
        /// Removes spaces only: "New York" gives "NewYork".
        /// </summary>
        static string Key(string name) { return name.Replace(" ", string.Empty); }

        /// The bundles' GameObject art (StandInServers.AssetFactory): "NN_<puzzle>" the jigsaw's fun fact of node NN,
        /// "Viewer_Toy_X" the viewer model with its labels (the part names); null (a blank template) for the rest.
        public static Object BundleArt(string name)
        {
            // "02_Dinosaurs" splits into "02" and "Dinosaurs", and node 2 is Stegosaurus. So that
            // prefab gets objectName Stegosaurus and key Stegosaurus_FunFact. A different part
            // count, a non-numeric first part or an unknown scene skips this branch.
            var parts = name.Split('_');
            int index;
            if (parts.Length == 2 && int.TryParse(parts[0], out index) && Nodes.ContainsKey(parts[1]))
            {
                var node = Nodes[parts[1]][index].name;
                var fact = Prefab(name);
                Add<PuzzleFunFactObject>(fact, f => { f.objectName = node; f.funFactKeys = new[] { Key(node) + "_FunFact" }; });
                return fact;
            }
            // "Viewer_Toy_X" splits into three parts, so it lands here; any other name gives null.
            return name.StartsWith("Viewer_Toy_") ? Toy(name) : null;
        }

        static GameObject Toy(string name)
        {
            var toy = Prefab(name);
            // The label shows the name after the prefix: Viewer_Toy_DumpTruck gets "DumpTruck".
            Label(Go("Labels", toy), "Label", name.Substring("Viewer_Toy_".Length));
            return toy;
        }

        /// The viewer; without a bundle (keys given) its inspector arrays hold each node's toy, platter and voice.
        static Viewer_General GeneralViewer(GameObject uiRoot, GeneralScene_Controller c, string[] keys)
        {
            var v = Add<Viewer_General>(Go("Viewer_General", uiRoot, false), x => x.loadAssetsWithAssetBundle = keys == null);
            if (keys != null)
            {
                // Four arrays in node order: toy, platter prefab, name audio "<key>-n" and fun
                // fact audio "<key>-ff". These are the same clip names VCard uses.
                v.nonAssetBundleModels = keys.Select(k => Toy("Viewer_Toy_" + k)).ToArray();
                v.nonAssetBundlePlatters = keys.Select(k => Prefab("Viewer_Platter_" + k)).ToArray();
                v.nonAssetBundleNameAudio = keys.Select(k => new AudioClip { name = k + "-n" }).ToArray();
                v.nonAssetBundleFunFactAudio = keys.Select(k => new AudioClip { name = k + "-ff" }).ToArray();
            }
            // Tabs come in pairs of button name and method: ModelTab calls SetModel and PlatterTab
            // calls SetPlatter.
            var main = Viewer(v, c.screen_GUI, "animationPanel", "PlayObjectName", new[] { "ModelTab", "SetModel", "PlatterTab", "SetPlatter" });
            // Must come after Viewer, which sets viewedObjectParent; the model and platter parents
            // hang under it.
            v.modelParent = Go("Model", v.viewedObjectParent.gameObject).transform;
            v.platterParent = Go("Platter", v.viewedObjectParent.gameObject).transform;
            v.showLabelsToggle = Add<UIToggle>(Go("LabelsToggle", main));
            // The labels toggle calls ToggleLabels on the viewer, while the Next and Last buttons
            // call the scene controller.
            v.showLabelsToggle.onChange.Add(Call(v, "ToggleLabels"));
            Button(main, "NextButton", c, "NextObject");
            Button(main, "LastButton", c, "LastObject");
            return v;
        }

        /// The viewer panel both viewers read (Solar_Viewer, Viewer_General): its first child shows the viewer.
        public static GameObject Viewer(MonoBehaviour v, GameObject nonViewerUI, string panelField, string playName, string[] tabs)
        {
            // Everything hangs under a Viewer child of v. Fields are set by name, so one builder
            // can fill both viewer types as long as they share those field names.
            var toggler = Go("Viewer", v.gameObject);
            var main = Go("MainUI", toggler);
            var fullscreen = Go("FullscreenUI", toggler, false);
            Set(v, "nonViewerUI", nonViewerUI);
            Set(v, "mainUI", main);
            Set(v, "fullscreenUI", fullscreen);
            Button(fullscreen, "ExitFullscreenButton", v, "FullScreenOff");
            Button(main, "FullscreenButton", v, "FullScreenOn");
            Button(main, "CloseButton", v, "CloseViewer");
            Set(v, "loadingScreen", Go("Loading", toggler));
            Set(v, "tutorial", Go("DragTutorial", toggler, false));
            // The panel does not animate on enable, has no fade panels and uses 400 as its maximum
            // on both axes.
            var panel = Add<AnimatePanel>(Go("Panel", main), p => { p.animateOnEnable = false; p.fadePanels = p.fadePanelsFirst = new UIPanel[0]; p.panelAnimation_MaxX = p.panelAnimation_MaxY = 400; });
            panel.panelAnimation_Sprite = Sprite(panel.gameObject, "Background", "panel");
            Set(v, panelField, panel);
            Set(v, "label_TitleText", Label(main, "Title"));
            var scroll = Add<UIScrollView>(Go("ScrollView", main));
            Set(v, "scrollView", scroll);
            Set(v, "label_DescriptionText", Label(scroll.gameObject, "Description"));
            Set(v, "titleAudio", Add<AudioSource>(Go("TitleAudio", v.gameObject)));
            Set(v, "descriptionAudio", Add<AudioSource>(Go("FunFactAudio", v.gameObject)));
            var voice = Go("Voiceover", main);
            Set(v, "voicoverButton", voice);
            Set(v, "titleAudioButton", Button(voice, "TitleAudioButton", v, playName));
            Set(v, "descriptionAudioButton", Button(voice, "FunFactAudioButton", v, "PlayFunFactAudio"));
            var sprites = new List<UIWidget>();
            // Read in pairs: tabs[i] is the button's name and tabs[i+1] the method it calls. Each
            // tab button gets a Background tab sprite.
            for (int i = 0; i < tabs.Length; i += 2)
                sprites.Add(Sprite(Button(main, tabs[i], v, tabs[i + 1]), "Background", "tab"));
            Set(v, "backgroundButtonSprites", sprites.ToArray());
            // One white color per tab sprite, parallel to backgroundButtonSprites.
            Set(v, "backgroundButtonColors", sprites.Select(s => Color.white).ToArray());
            var viewed = Go("ViewedObject", toggler);
            Add<BoxCollider>(viewed, b => b.size = new Vector3(1, 1, 0.1f));
            Add<PositionByScreen>(viewed);
            // BounceIn and BounceOut last 0.5 s each and do not play on start.
            Add<Animation>(viewed, a => { a.playAutomatically = false; a.AddClip(new AnimationClip { length = 0.5f }, "BounceIn"); a.AddClip(new AnimationClip { length = 0.5f }, "BounceOut"); });
            Set(v, "viewedObjectParent", viewed.transform);
            return main;
        }

        /// VR mode: the gyro camera among the nodes, its d-pad, zoom slider and look-around prompt.
        static GameObject VRMode(GameObject uiRoot, GeneralScene_Controller c)
        {
            // VR mode has no parent and sits 500 units along z, away from the AR content near the
            // origin.
            var vr = Go("VRMode", null, false);
            vr.transform.position = new Vector3(0, 0, 500);
            var gui = c.vrModeGUI = Go("VRGUI", uiRoot, false);
            Button(gui, "ARButton", c, "ARMode");
            var rig = Go("VRCamera", vr);
            Add<AudioSource>(rig);
            var inner = Go("CameraInner", rig);
            var cam = c.vrCamera = inner.AddComponent<Camera>();
            inner.tag = "MainCamera";
            // The VR camera lives on the inner object, tagged MainCamera, and starts disabled;
            // GyroController pivots the outer rig.
            cam.enabled = false;
            var gyro = Add<GyroController>(inner, g => g.CameraPivot = rig);
            var look = Add<GyroCameraController>(rig, g => { g.cInner = inner; g.controller = gyro; g.zoomCamera = cam; });
            var dpad = Go("DPad", gui);
            dpad.transform.localPosition = new Vector3(-1, -0.6f, 0);
            // At 1/360 scale, the 180 by 180 collider covers 0.5 by 0.5 units, at (-1, -0.6) under
            // VRGUI.
            dpad.transform.localScale = Vector3.one / 360f;
            Add<BoxCollider>(dpad, b => b.size = new Vector3(180, 180, 1));
            look.dPadBackground = Sprite(dpad, "Background", "dpad");
            look.dPadDongle = Sprite(dpad, "Dongle", "dongle");
            look.GyroButton = Button(gui, "GyroButton", look, "EnableGyro");
            look.lookAroundPrompt = Go("LookAroundPrompt", gui, false);
            Label(look.lookAroundPrompt, "Text", "Look around!");
            // Zoom starts at 0, and each change calls ZoomCamera.
            look.zoomSlider = Add<UISlider>(Go("ZoomSlider", gui), s => s.value = 0);
            look.zoomSlider.onChange.Add(Call(look, "ZoomCamera"));
            // One VR node per data object, on a circle of radius 5 with 40 degrees between nodes,
            // centered straight ahead. Three nodes sit at -40, 0 and 40 degrees, two at -20 and
            // 20. Each VR Node shares its AR node's NodeData.
            var vrNodes = c.dataObjects.Select((d, i) =>
            {
                var node = Go("VR_" + d.name, vr);
                node.transform.localPosition = Quaternion.Euler(0, (i - (c.dataObjects.Count - 1) / 2f) * 40, 0) * new Vector3(0, 0, 5);
                Add<BoxCollider>(node);
                Add<AudioSource>(node);
                Add<Node>(node, n => n.myNodeData = d);
                return node;
            }).ToArray();
            // Reads c.viewer and c.screen_Tutorial, so VRMode must run after both are set.
            Add<GeneralScene_HandlePlatters>(vr, h => { h.nodes = vrNodes; h.mainCamera = inner; h.viewer = c.viewer; h.helpPanel = c.screen_Tutorial; });
            return vr;
        }

        /// A VCard: the object's card with its labels and fun fact tabs, opened from the GUI's card buttons.
        static void VCard(GameObject gui, GameObject uiRoot, string scene)
        {
            var card = Add<VCardController>(Go("VCard", uiRoot, false), v => v.selectedTabColor = Color.green);
            card.selection_LabelObjects = Go("Labels", card.gameObject);
            card.label_ObjectName = Label(card.gameObject, "Name");
            card.label_FunFact = Label(card.selection_FunFactText = Go("FunFact", card.gameObject), "Text");
            card.audio_Name = Add<AudioSource>(Go("NameAudio", card.gameObject));
            card.audio_FunFact = Add<AudioSource>(Go("FunFactAudio", card.gameObject));
            // Only the Labels and FunFact tabs have sprites in tabSprites; VideoTab gets a button
            // but no sprite.
            card.tabSprites = new[] { Sprite(Button(card.gameObject, "LabelsTab", card, "SelectLabels"), "Background", "tab"), Sprite(Button(card.gameObject, "FunFactTab", card, "SelectFunFact"), "Background", "tab") };
            Button(card.gameObject, "ExitButton", card, "ExitVCard");
            Button(card.gameObject, "NameButton", card, "PlayNameAudio");
            Button(card.gameObject, "VideoTab", card, "SelectVideo");
            var names = Nodes[scene];
            // One VCardData per node under Labels, named and voiced with the same "<key>-n" and
            // "<key>-ff" names as the viewer's clips.
            card.labelAndDataObjects = names.Select((n, i) =>
            {
                var data = Add<VCardData>(Go(n.name, card.selection_LabelObjects), d =>
                {
                    d.text_Name = n.name;
                    d.text_funFact = n.fact;
                    d.audio_name = Clip(Key(n.name) + "-n");
                    d.audio_funFact = Clip(Key(n.name) + "-ff");
                });
                Label(data.gameObject, "PartLabel", n.name);
                var b = ShowHide(gui, "Card_" + Key(n.name), new[] { card.gameObject }, null);
                // The Card_<key> button in the GUI also calls SetData with index i, which is the
                // node's order in Nodes and its objectIndex.
                b.GetComponent<UIButton>().onClick.Add(Call(card, "SetData", i));
                return data;
            }).ToArray();
        }
    }
}
