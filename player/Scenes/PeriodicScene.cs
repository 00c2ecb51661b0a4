// Scene "Periodic": the periodic table (namespace PeriodicTable) as its scene file and inspector would hold it.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using PeriodicTable;
using static StandInPlayer.Kit;
using PT = PeriodicTable;

namespace StandInPlayer
{
    [Player.Scene("Periodic")]
    public static class PeriodicScene
    {
        /// <summary>
        /// Makes a label with the given text. A PT.LanguageLabel carrying the key is added only
        /// when a key is passed; a null key leaves the label without one.
        /// </summary>
        static UILabel L(GameObject parent, string name, string key = null, string text = "")
        {
            var label = Label(parent, name, text);
            if (key != null) label.gameObject.AddComponent<PT.LanguageLabel>().key = key;
            return label;
        }

        /// A button whose click calls each (target, method, argument) as inspector-wired EventDelegates.
        static GameObject B(GameObject parent, string name, string key, params (MonoBehaviour target, string method, object[] args)[] calls)
        {
            var go = Button(parent, name);
            // A null argument array becomes an empty one, so methods that take no argument can be
            // passed as (target, method, null). Calls run in the order given.
            foreach (var c in calls) go.GetComponent<UIButton>().onClick.Add(Call(c.target, c.method, c.args ?? new object[0]));
            // A key adds a localised "Label" child; with a null key the button has no label.
            if (key != null) L(go, "Label", key);
            return go;
        }

        static GameObject ShowHide(GameObject parent, string name, GameObject[] show, GameObject[] hide, string key = null)
        {
            var go = B(parent, name, key);
            // A null show or hide list becomes an empty array, so the HideShow never holds null.
            // UImode is always set here.
            Add<PT.HideShow>(go, h => { h.show = show ?? new GameObject[0]; h.hide = hide ?? new GameObject[0]; h.UImode = true; });
            return go;
        }

        /// A help page's buttons: the last tutorial again, and close (the page and the tutorial shown with it).
        static void HelpButtons(GameObject help, MonoBehaviour controller, TutorialMenus tutorials)
        {
            // The tutorial button calls ShowLastTutorial, so it reopens whichever tutorial was
            // shown last.
            B(help, "TutorialButton", null, (tutorials, "ShowLastTutorial", null));
            var close = B(help, "CloseButton", null, (controller, "HideHelp", null));
            // Close both calls HideHelp and hides the AR and VR tutorials. A tutorial opened from
            // the help page therefore closes with it.
            Add<PT.HideShow>(close, h => { h.show = new GameObject[0]; h.hide = new[] { tutorials.ARTutorial, tutorials.VRTutorial }; h.UImode = true; });
        }

        /// <summary>
        /// A 4x4 texture that carries the given name.
        /// </summary>
        static Texture2D Tex(string name) { return new Texture2D(4, 4) { name = name }; }
        /// <summary>
        /// The texture object and its loaded name are the same string.
        /// </summary>
        static UITexture UiTex(GameObject parent, string name) { return Texture(parent, name, name); }
        static ParticleSystem Particles(GameObject parent, string name) { return Add<ParticleSystem>(Go(name, parent)); }

        /// Table cell (column, row) of an element: rows 9 and 10 hold the lanthanides and actinides.
        static (int col, int row) Cell(int z)
        {
            // The first atomic number of each period, then 119 as one more bound. FindLastIndex
            // gives the row, and i is the offset inside that row.
            int[] starts = { 1, 3, 11, 19, 37, 55, 87, 119 };
            // An atomic number below 1 matches no start, so row becomes 0 and starts[-1] throws.
            int row = Array.FindLastIndex(starts, s => s <= z) + 1, i = z - starts[row - 1];
            // Row 1 holds only two elements: z=1 goes to column 1, and z=2 to column 18.
            if (row == 1) return (z == 1 ? 1 : 18, 1);
            // Rows 2 and 3 skip the ten middle columns. For example, z=5 gives i=2 and column 13.
            if (row <= 3) return (i < 2 ? i + 1 : i + 11, row);
            // Rows 4 and 5 fill all 18 columns in order. In later rows, the first two elements (i
            // 0 and 1) take columns 1 and 2.
            if (row <= 5 || i < 2) return (i + 1, row);
            // In rows 6 and 7, offsets 2 to 15 move to row 9 or 10 at column i+1, so z=57 goes to
            // (3, 9). Offsets from 16 stay in the row at column i-13, so z=71 goes to (3, 6) and
            // z=86 to (18, 6).
            return i < 16 ? (i + 1, row + 3) : (i - 13, row);
        }

        /// <summary>
        /// Builds the whole Periodic scene in code: controllers, cameras, table, UI and their
        /// links. Several objects, such as authCheck, the tutorials and the help menus, are created
        /// first and linked into later parts, so this order matters.
        /// </summary>
        public static void Build(string scene)
        {
            // Blank lines and lines starting with '#' are skipped, and each other line is split on
            // '|'. Field 2 must parse as an atomic number; otherwise int.Parse throws further
            // down. A missing file throws from ReadAllLines.
            var elements = File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "Elements.csv"))
                .Where(l => l.Length > 0 && l[0] != '#').Select(l => l.Split('|')).ToArray();

            // controllers (MainController finds the three mode controllers on its own object)
            var mainGo = Go("PeriodicMain");
            // The molecule list starts empty.
            var main = Add<PT.MainController>(mainGo, m => m.allM = new System.Collections.Generic.List<Molecule>());
            // The three mode controllers are added disabled. The main controller switches between
            // them.
            var elementController = Add<ElementController>(mainGo, c => c.enabled = false);
            var compoundController = Add<CompoundController>(mainGo, c => c.enabled = false);
            var graphController = Add<GraphController>(mainGo, c => c.enabled = false);

            // cameras and image targets
            var arCamera = Camera("ARCamera", true);
            // The AR camera sits 150 units up. Euler(90, 0, 0) points it straight down at the
            // table, which lies around the origin.
            arCamera.transform.position = Vector3.up * 150;
            arCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
            var manualCamera = Camera("ManualCamera", true);
            manualCamera.orthographic = true;
            manualCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
            manualCamera.gameObject.SetActive(false);
            // Both cameras get a UICamera, so the table's colliders receive NGUI clicks whichever
            // camera is active.
            foreach (var c in new[] { arCamera, manualCamera }) Add<UICamera>(c.gameObject); // NGUI's events for the table's own buttons
            main.ARCamera = arCamera.gameObject;
            main.ManualCamera = manualCamera.gameObject;
            // The licence gate is made before the image targets because each TrackerHandler keeps
            // a reference to it. It is filled in and moved under the UI later.
            var authCheck = Go("AuthCheck", null, false);
            foreach (var target in new[] { "ChartTarget", "PlacematTarget" })
            {
                var t = Go(target);
                Add<Vuforia.TrackableBehaviour>(t);
                Add<TrackerHandler>(t, h => { h.enableOnTrack = new GameObject[0]; h.disableOnTrack = new GameObject[0]; h.isPlacemat = target == "PlacematTarget"; h.authCheck = authCheck; });
                // Only the first target, ChartTarget, becomes the override tracker; on the second
                // pass the field is already set.
                if (main.overrideTracker == null) main.overrideTracker = t;
            }

            // the table: chart and placemat cubes (child index = atomic number), background, graph icon, shark
            var table = main.table = Go("Table");
            var chart = main.elementChart = Go("Chart", table);
            Add<ElementIntroduction>(chart);
            var mat = Go("Placemat", table);
            mat.transform.localPosition = Vector3.right * 1000;
            // The array has 236 slots, two sets of 118. Index is z-1 plus the offset, so chart z=1
            // lands at 0 and placemat z=1 at 118. A repeated atomic number overwrites the earlier
            // cube.
            var cubes = new GameObject[236];
            foreach (var (parent, offset) in new[] { (chart, 0), (mat, 118) })
            {
                Go("Frame", parent);
                foreach (var e in elements)
                {
                    int z = int.Parse(e[2]);
                    var (col, row) = Cell(z);
                    // The cube's name is the atomic number, then fields 1 and 0 joined by " - ".
                    var cube = cubes[z - 1 + offset] = Go(z + " - " + e[1] + " - " + e[0], parent);
                    // Cells are 12 units apart across and 11 units apart down, centred on column 8
                    // and row 4. For example, (1, 1) gives x=-84, z=33, and row 9 gives z=-55.
                    cube.transform.localPosition = new Vector3((col - 8) * 12, 0, (4 - row) * 11);
                    Add<MeshRenderer>(cube).material.mainTexture = Tex(e[2] + " " + e[1]);
                    Add<BoxCollider>(cube, b => b.size = Vector3.one * 10);
                    Go(e[1], cube);
                }
            }
            var bg = Go("BGImage", table);
            // The background sits 6 units under the cubes. Its 400 by 300 collider spans the whole
            // grid.
            bg.transform.localPosition = Vector3.down * 6;
            Add<BoxCollider>(bg, b => b.size = new Vector3(400, 1, 300));
            var graphIcon = Go("GraphIcon", table);
            graphIcon.transform.localPosition = new Vector3(12, 0, 33);
            Add<MeshRenderer>(graphIcon);
            Add<BoxCollider>(graphIcon, b => b.size = Vector3.one * 10);
            var sharkTrigger = Go("SharkTrigger", table);
            sharkTrigger.transform.localPosition = new Vector3(-12, 0, 33);
            Add<BoxCollider>(sharkTrigger, b => b.size = Vector3.one * 10);
            var shark = Go("Shark", table, false);
            var swim = new AnimationClip { name = "Swim", length = 3 };
            // The clip is set as the default and also added under the name "Swim".
            Add<Animation>(shark, a => { a.clip = swim; a.AddClip(swim, "Swim"); });
            Particles(shark, "Lasers");
            // Tapping the trigger shows the shark, which starts inactive. Unlike the UI HideShows,
            // this one does not set UImode.
            Add<PT.HideShow>(sharkTrigger, h => { h.show = new[] { shark }; h.hide = new GameObject[0]; });
            var tableFx = Particles(table, "TableFX").gameObject;
            // The compound controller gets both sets of cubes in one array, in the index layout
            // described above.
            compoundController.allElementCubes = cubes;

            // laser pointer
            var laser = Go("LaserPointer");
            // The beam's LineRenderer sits on the pointer's own object.
            var laserPointer = Add<LaserPointer>(laser, l => { l.laserBeam = Add<LineRenderer>(laser); l.highlightTexture = Tex("LaserDecal"); });
            // The shark's pointer is a child of the laser object.
            Add<PT.Shark>(shark, s => s.pointer = Go("SharkPointer", laser));

            // music
            var music = Add<MusicController>(Go("MusicController"), m =>
            {
                // Each of the four music fields gets its own clip.
                m.Upbeat = Clip("Upbeat"); m.Synth = Clip("Synth"); m.Energetic = Clip("Energetic"); m.Smooth = Clip("Smooth");
            });

            // UI
            var ui = Go("UI Root");
            ui.transform.position = Vector3.up * 1000;
            // A scale of 2/720 makes 720 UI units span 2 world units.
            ui.transform.localScale = Vector3.one * (2f / 720);
            Add<UIRoot>(ui);
            Add<UIPanel>(ui);
            UICamera(ui);
            // The language assets sit under the UI root.
            Add<PT.LanguageAssets>(Go("LanguageAssets", ui));
            main.loadingButton = Go("Loading", ui, false);
            // the licence gate TrackerHandler shows while tracking unauthorised: the Main scene's device key screen
            authCheck.transform.SetParent(ui.transform, false);
            // The same device key and store alert builders as the Main scene are used, so both
            // scenes get matching gates and alerts.
            MainScene.DeviceKey(authCheck);
            MainScene.StoreAlerts(ui);

            // main menu with help pages and options
            var menu = main.mainMenus = Go("MainMenu", ui);
            var mainMenu = Add<PT.MainMenu>(menu);
            var items = mainMenu.Items = Go("Items", menu);
            var home = Go("Main", items);
            mainMenu.item_Main = home.transform;
            // Keys Help_1 to Help_3 become pages Help1 to Help3, placed 1500 units apart to the
            // right at x=1500, 3000 and 4500.
            mainMenu.item_Help = new[] { "Help_1", "Help_2", "Help_3" }.Select((k, i) =>
            {
                var page = Go("Help" + (i + 1), items);
                page.transform.localPosition = Vector3.right * 1500 * (i + 1);
                L(page, "Text", k);
                return page.transform;
            }).ToArray();
            // Next and Back call GoNext and GoBack on the menu. They are kept as fields, and Next
            // shows the "About" key.
            var next = mainMenu.Next = B(menu, "Next", "About", (mainMenu, "GoNext", null));
            var back = mainMenu.Back = B(menu, "Back", "Back", (mainMenu, "GoBack", null));
            // Next and Back mirror each other at 0.4 and -0.4 of the screen, 225 units down.
            Add<PT.PositionByScreen>(next, p => { p.setX = true; p.positionByX = 0.4f; p.offsetY = -225; p.setY = true; });
            Add<PT.PositionByScreen>(back, p => { p.setX = true; p.positionByX = -0.4f; p.offsetY = -225; p.setY = true; });
            B(home, "ElementsButton", "Elements", (main, "SetModeElements", null));
            B(home, "CompoundsButton", "Compounds", (main, "SetModeCompounds", null));
            B(home, "OptionsButton", "Options", (mainMenu, "ShowOptions", null));

            var optionsPage = mainMenu.Options = Go("Options", items);
            // Options sits 1500 units to the left of the home page.
            optionsPage.transform.localPosition = Vector3.left * 1500;
            var laserTutorial = Go("LaserPointerTutorial", ui, false);
            // The laser tutorial's Close only hides the tutorial.
            ShowHide(laserTutorial, "CloseButton", null, new[] { laserTutorial });
            // Table effects are switched through a one-item array that holds the TableFX particle
            // object.
            var options = Add<OptionsMenu>(optionsPage, o => { o.LaserPointerTutorial = laserTutorial; o.mGuts = optionsPage; o.TableFX = new[] { tableFx }; });
            options.MusicVolumeSlider = Slider(optionsPage, "MusicVolume");
            options.SFXVolumeSlider = Slider(optionsPage, "SFXVolume");
            // Only the focus-time slider gets a callback, SetLaserSensitivity.
            options.VRLaserSensititySlider = Slider(optionsPage, "FocusTime", options, "SetLaserSensitivity");
            // The popup items are MainMusicType's names, in declaration order.
            var popup = options.MusicSelectionPopup = Add<UIPopupList>(Go("MusicType", optionsPage), p => p.items.AddRange(Enum.GetNames(typeof(MainMusicType))));
            popup.onChange.Add(Bound(options, "SetMainMusicType", popup));
            // Table effects and tap tutorials start checked; the laser pointer starts unchecked.
            options.SetTableFXCheckbox = Toggle(optionsPage, "TableFX", true, options, "SetTableFX");
            options.ShowTapTutorialsOnStart = Toggle(optionsPage, "Tutorials", true, options, "SetShowTapTutorials");
            options.VRLaserCheckbox = Toggle(optionsPage, "LaserPointer", false, options, "SetVRPointer");
            options.muteTexture = UiTex(optionsPage, "Mute");
            Add<EmailOnClick>(Go("EmailButton", optionsPage));

            // tutorials: AR or digital choice
            var tutorials = Add<TutorialMenus>(Go("TutorialMenus", ui));
            var select = tutorials.ARVRSelect = Go("ARVRSelect", tutorials.gameObject, false);
            var arTutorial = tutorials.ARTutorial = Go("ARTutorial", tutorials.gameObject, false);
            var vrTutorial = tutorials.VRTutorial = Go("VRTutorial", tutorials.gameObject, false);
            tutorials.VRUnlockPopup = Go("VRUnlockPopup", tutorials.gameObject, false);
            // The lock starts hidden and the unlock mark starts shown, both inside the AR/digital
            // choice.
            tutorials.VRLock = Go("VRLock", select, false);
            tutorials.VRUnlock = Go("VRUnlock", select);
            B(select, "ARButton", "AR", (tutorials, "SelectAR", null));
            B(select, "BackButton", "Back", (tutorials, "RevertMainMenu", null));
            var digital = B(select, "DigitalButton", "Digital");
            // The digital button has no click call of its own; DigitalButton holds the choice
            // window, the VR tutorial and the lock mark.
            Add<DigitalButton>(digital, d => { d.modeWindow = select; d.mediaWindow = vrTutorial; d.tutorial = tutorials; d.lockSymbol = tutorials.VRLock; });
            tutorials.arBackButton = B(arTutorial, "CloseButton", "Continue", (tutorials, "CloseTutorials", null));
            tutorials.vrBackButton = B(vrTutorial, "CloseButton", "Continue", (tutorials, "CloseTutorials", null));

            // element mode overlay: legend, back, splash, help
            var overlay = elementController.elementOverlay = Go("ElementOverlay", ui, false);
            var legendGo = Go("Legend", overlay);
            var legend = Add<ElementLegend>(legendGo);
            Add<LegendChecker>(overlay, c => c.legend = legend);
            legend.elements_chart = chart.transform;
            legend.elements_mat = mat.transform;
            legend.legendBorder_chart = Sprite(legendGo, "BorderChart", "border");
            legend.legendBorder_mat = Sprite(legendGo, "BorderMat", "border");
            string[] groups = { "NonMetals", "AlkaliMetals", "AlkalineEarthMetals", "TransitionMetals", "PostTransitionMetals", "Transactinides", "Metalloids", "Lanthanides", "Actinides", "NobleGases", "Halogens", "Unknowns" };
            // Toggle names get a two-digit prefix, from "01-NonMetals" to "12-Unknowns". Each
            // toggle starts checked and calls UpdateChart.
            for (int i = 0; i < groups.Length; i++) Toggle(legendGo, (i + 1).ToString("00") + "-" + groups[i], true, legend, "UpdateChart", false);
            var reset = legend.resetButton = B(legendGo, "ResetButton", "Reset");
            Add<LegendResetButton>(reset, r => r.legend = legend);
            ShowHide(legendGo, "CloseButton", null, new[] { legendGo });
            // The legend button only shows the legend; its hide list is left empty.
            ShowHide(overlay, "LegendButton", new[] { legendGo }, null, "Legend");
            elementController.backButton = B(overlay, "BackButton", "Back", (main, "ExitElements", null));
            elementController.elementSplash = Go("ElementSplash", overlay);
            B(elementController.elementSplash, "CloseButton", null, (elementController, "CloseSplash", null));
            elementController.helpMenu = Go("ElementHelp", overlay, false);
            B(overlay, "HelpButton", null, (elementController, "ShowHelp", null));
            HelpButtons(elementController.helpMenu, elementController, tutorials);
            // The element and graph controllers share one clip.
            elementController.selectElementAudio = graphController.selectElementAudio = Clip("SelectElement");

            // element detail view
            var viewGo = Go("ElementView", ui, false);
            // One view serves both the element and the graph controller. Close calls
            // ExitElementsView on each, element first.
            var viewer = elementController.viewer = graphController.evm = Add<ElementViewMenu>(viewGo);
            Add<PT.ResizeByScreen>(Go("Backdrop", viewGo), r => { r.scaleWidth = true; r.setHeightToWidth = true; });
            var data = Go("Data", viewGo);
            L(data, "1-Name");
            Add<MeshRenderer>(Go("SymbolCube", data));
            var info = Go("Info", viewGo);
            foreach (var n in new[] { "4-AtomicMass", "5-State", "6-Category", "7-Group", "8-Period", "9-Block", "10-Electron", "11-Discovery", "12-Density", "13-Melting Point", "14-Boiling Point", "15-Structure" }) L(info, n);
            var uses = Go("Uses", info);
            Add<UIScrollView>(uses);
            // The uses label gets a collider, which NGUI needs for a widget to take touches inside
            // the scroll view.
            Add<BoxCollider>(L(uses, "16-Uses").gameObject);
            B(viewGo, "CloseButton", "Back", (elementController, "ExitElementsView", null), (graphController, "ExitElementsView", null));
            B(viewGo, "ZoomButton", null, (viewer, "ToggleZoom", null));
            viewer.zoomPage = Go("ZoomPage", viewGo, false);
            var model = viewer.elementModel = Go("ElementModel", viewGo);
            viewer.atomBuilder = Add<AtomBuilder>(Go("Atom", model), a =>
            {
                // The three particle prefabs are children of the model. Protons and neutrons get
                // particle systems; electrons get a trail and circle about their local Y axis.
                a.protonPrefab = Prefab("Proton", model);
                a.neutronPrefab = Prefab("Neutron", model);
                a.electronPrefab = Prefab("Electron", model);
                foreach (var p in new[] { a.protonPrefab, a.neutronPrefab }) Add<ParticleSystem>(p);
                Add<TrailRenderer>(a.electronPrefab);
                Add<MoveInCircle>(a.electronPrefab, m => m.axis = MoveInCircle.Axis.YLocal);
            });
            var look = Go("Appearance", viewGo);
            viewer.appearance = Add<Appearances>(look, a =>
            {
                a.obj_Gas = Go("Gas", look);
                Add<ParticleSystem>(a.obj_Gas);
                a.obj_Liquid = Go("Liquid", look);
                Add<MeshRenderer>(Go("liquid", a.obj_Liquid));
                // Each rock gets its own "Mesh" child.
                a.obj_Solid_Rock = new[] { "Rock1", "Rock2" }.Select(n => { var r = Go(n, look); Add<MeshRenderer>(Go("Mesh", r)); return r; }).ToArray();
                a.obj_Solid_Crystal = Go("Crystal", look);
                a.obj_Solid_Gravel = Go("Gravel", look);
                a.obj_Solid_Chunk = Go("Chunk", look);
                Add<MeshRenderer>(Go("Mesh", a.obj_Solid_Forest = Go("Forest", look)));
                foreach (var n in new[] { "Sand", "Pieces" }) Add<MeshRenderer>(Go("Mesh", Go(n, look)));
                // Sand and Pieces are found again by name among the Appearance children created
                // just above.
                a.obj_Solid_Sand = look.transform.Find("Sand").gameObject;
                a.obj_Solid_Pieces = look.transform.Find("Pieces").gameObject;
                // These materials are built from a null shader and only carry names.
                a.rockShiny = new[] { new Material((Shader)null) { name = "Metal" }, new Material((Shader)null) { name = "Chrome" } };
                a.rockNormal = new[] { new Material((Shader)null) { name = "Stone" } };
            });

            // compound mode: current formula, match list, view with the mass pie, splash, help, back
            var current = compoundController.compoundCurrent = Go("CurrentCompound", ui, false);
            compoundController.backButton = B(current, "CompoundBackButton", "Back", (main, "ExitCompounds", null));
            Add<CurrentCompound>(current, c => c.label_Formula = L(current, "Formula"));
            // The reset button is built but starts hidden.
            B(current, "ResetCompoundTableButton", "Reset", (compoundController, "ResetCompoundTable", null)).SetActive(false);
            var matchGo = compoundController.compoundMatchMenu = Go("CompoundMatchMenu", ui, false);
            // The match menu's temporary item list starts empty.
            Add<CompoundMatchMenu>(matchGo, m => m.temporaryItems = new System.Collections.Generic.List<GameObject>());
            var list = Go("ScrollView", matchGo);
            Add<UIScrollView>(list);
            // Soft clipping limits the list to the panel's area, and the panel's height follows
            // the screen, minus 200.
            Add<UIPanel>(list, p => p.clipping = UIDrawCall.Clipping.SoftClip);
            Add<PT.ResizeByScreen>(list, r => { r.scaleHeight = true; r.heightPadding = 200; });
            var item = Go("Item", list);
            foreach (var n in new[] { "Formula", "Formula2", "Name" }) L(item, n);
            Add<CompoundMatchMenuItem>(item);
            var compoundView = Go("CompoundView", ui, false);
            var cv = compoundController.compoundViewMenu = Add<CompoundViewMenu>(compoundView);
            var cdata = Go("Data", compoundView);
            L(cdata, "Name");
            L(cdata, "NameAlias");
            var scale = Go("scale", Go("Formula", cdata));
            L(scale, "Formula-1");
            L(scale, "Formula-2");
            var desc = Go("Description", compoundView);
            Add<UIScrollView>(desc);
            cv.label_Description = L(desc, "Text");
            Add<BoxCollider>(cv.label_Description.gameObject);
            cv.label_Appearance = L(compoundView, "Appearance");
            var pie = Go("Breakdown", compoundView);
            cv.breakdownTable = Add<BreakdownTable>(pie, t =>
            {
                t.graphBuildAudio = Clip("GraphBuild");
                // The pie base is a 200 by 200 "circle" sprite.
                t.circleBase = Add<PT.UIFilledSprite>(Go("Circle", pie), c => { c.spriteName = "circle"; c.width = c.height = 200; });
                // The key is non-null, so L adds a LanguageLabel, which GetComponent finds two
                // lines down. Both the label and its LanguageLabel start disabled.
                t.labeler = L(pie, "Percent", "");
                t.labeler.enabled = false;
                t.labeler.GetComponent<PT.LanguageLabel>().enabled = false;
                t.square = Go("Square", pie);
            });
            B(compoundView, "CloseButton", "Back", (compoundController, "CloseCompoundViewMenu", null));
            var simple = Go("CompoundViewSimple", ui, false);
            compoundController.compoundViewMenuSimple = Add<CompoundViewMenuSimple>(simple, s => { s.label_name = L(simple, "Name"); s.label_formula_line1 = L(simple, "Formula-1"); s.label_formula_line2 = L(simple, "Formula-2"); });
            compoundController.CompoundSplash = Go("CompoundSplash", ui, false);
            B(compoundController.CompoundSplash, "CloseButton", null, (compoundController, "CloseSplash", null));
            compoundController.helpMenu = Go("CompoundHelp", current, false);
            HelpButtons(compoundController.helpMenu, compoundController, tutorials);
            B(current, "HelpButton", null, (compoundController, "ShowHelp", null));
            // The toggle button gets no click call; CompoundMatchMenuToggle carries its behaviour.
            Add<CompoundMatchMenuToggle>(B(matchGo, "ToggleButton", null));
            compoundController.audio_SelectElement = Clip("SelectElement");
            compoundController.audio_DeselectElement = Clip("DeselectElement");
            compoundController.selectionDecal = Tex("Selected");

            // graph mode: a bar graph of the first elements, touched through the UI camera
            var graphMenuGo = Go("GraphMenu", ui, false);
            var graph = Go("MassGraph", graphMenuGo);
            Add<GraphMenu>(graphMenuGo, g => { g.Graph = graph; g.phaseUP = Clip("PhaseUp"); g.phaseDOWN = Clip("PhaseDown"); });
            // The first ten data rows in file order become bars. Each bar's x is (atomic number -
            // 5.5) * 60, so z=1 gives -270 and z=10 gives 270.
            foreach (var e in elements.Take(10))
            {
                var piece = Go("Piece", graph);
                var bar = Go("Bar-" + e[1], piece);
                bar.transform.localPosition = new Vector3((int.Parse(e[2]) - 5.5f) * 60, 0, 0);
                bar.transform.localScale = Vector3.one * 40;
                Add<MeshRenderer>(bar);
                Add<GraphMenuElement>(bar, m => m.element = e[1]);
            }
            // "set_enabled" is the setter of the enabled property, so Back disables the graph
            // controller; its HideShow also hides the graph menu.
            var graphBack = B(graphMenuGo, "GraphBackButton", "Back", (graphController, "set_enabled", new object[] { false }));
            Add<PT.HideShow>(graphBack, h => { h.show = new GameObject[0]; h.hide = new[] { graphMenuGo }; h.UImode = true; });
            B(home, "GraphButton", "Graphs", (main, "SetModeGraph", null));
            // The button made on the line above is found again by name and given the HideShow that
            // opens the graph menu.
            Add<PT.HideShow>(home.transform.Find("GraphButton").gameObject, h => { h.show = new[] { graphMenuGo }; h.hide = new GameObject[0]; h.UImode = true; });
            // The table's graph icon does the same as the menu's Graphs button: it calls
            // SetModeGraph and shows the graph menu.
            Add<UIButton>(graphIcon).onClick.Add(Call(main, "SetModeGraph"));
            Add<PT.HideShow>(graphIcon, h => { h.show = new[] { graphMenuGo }; h.hide = new GameObject[0]; h.UImode = true; });

            // matching quiz
            var board = Go("MatchingGame", ui, false);
            Add<AudioSource>(board);
            var game = Add<MatchingGame>(board, g =>
            {
                g.element_number = L(board, "Number"); g.element_symbol = L(board, "Symbol");
                g.element_weight = L(board, "Mass"); g.element_elname = L(board, "ElementName");
                g.category = L(board, "Category"); g.scoreLabel = L(board, "Score");
                g.mark_check = Sprite(board, "Check", "check"); g.mark_ehks = Sprite(board, "Cross", "cross");
                g.winClip = Clip("Win"); g.loseClip = Clip("Lose");
                g.winSystem = Particles(board, "WinFX");
                g.obscure_number = Go("HiddenNumber", board); g.obscure_symbol = Go("HiddenSymbol", board);
                g.obscure_weight = Go("HiddenMass", board); g.obscure_elname = Go("HiddenName", board);
            });
            // For each of the four choices, Set fills the game's field choiceN with the button's
            // label, and the button calls SelectChoiceN.
            for (int i = 1; i <= 4; i++) Kit.Set(game, "choice" + i, L(B(board, "Choice" + i, null, (game, "SelectChoice" + i, null)), "Label"));
            game.ResetButton = B(board, "ResetButton", "Reset", (game, "ResetCounter", null));
            // Close leaves the quiz board and shows the main menu.
            ShowHide(board, "CloseButton", new[] { menu }, new[] { board }, "Back");
            // The quiz button has no click call; GameButton holds the board and the menu.
            Add<GameButton>(B(home, "QuizButton", "Quiz"), g => { g.gameBoard = board; g.mainMenu = menu; });

            // AR helpers: align assistant, laser toggle, camera reset, tutorial hints, easter egg popup
            var align = Go("AlignAssistant", ui);
            Add<AlignAssistant>(align, a =>
            {
                a.Border_TL = Go("Border_TL", align); a.Border_TR = Go("Border_TR", align);
                a.Border_BL = Go("Border_BL", align); a.Border_BR = Go("Border_BR", align);
                a.fadeTexture = UiTex(align, "Fade"); a.fadeTexture2 = UiTex(align, "Fade2");
                a.infoLabel = L(align, "InfoLabel"); a.MainMenuPanel = menu;
                a.laserPointerAssistant = Go("LaserAssistant", align, false);
                a.laserPointerFillBar = Sprite(a.laserPointerAssistant, "FillBar", "bar");
                a.naTexture = Tex("NA");
                a.focusIcon = UiTex(align, "FocusIcon"); a.previewRender = UiTex(a.laserPointerAssistant, "Preview");
                a.theTable = table;
            });
            var laserToggle = Go("LaserToggle", ui);
            // The laser toggle and camera reset buttons mirror each other at x=560 and -560, 300
            // units up, each with an 80 by 80 collider.
            laserToggle.transform.localPosition = new Vector3(560, 300, 0);
            Add<UIToggle>(laserToggle);
            var laserButton = Go("LaserButton", laserToggle);
            Add<BoxCollider>(laserButton, b => b.size = new Vector3(80, 80, 1));
            Add<LaserPointerToggleButton>(laserButton, b => b.LaserTutorial = laserTutorial);
            var resetCamera = Go("ResetCameraButton", ui);
            resetCamera.transform.localPosition = new Vector3(-560, 300, 0);
            Add<BoxCollider>(resetCamera, b => b.size = new Vector3(80, 80, 1));
            Sprite(resetCamera, "Icon", "reset");
            Add<ResetCameraButton>(resetCamera);
            var helpIcon = Go("HelpIcon", table);
            helpIcon.transform.localPosition = new Vector3(0, 0, 33);
            Add<BoxCollider>(helpIcon, b => b.size = Vector3.one * 10);
            Add<ChartHelpButton>(helpIcon, h =>
            {
                h.ARTutorial = arTutorial; h.DigitalTutorial = vrTutorial; h.arBackButton = tutorials.arBackButton; h.vrBackButton = tutorials.vrBackButton;
                h.CompoundHelpMenu = compoundController.helpMenu; h.ElementHelpMenu = elementController.helpMenu;
            });
            // The manual camera's overlay starts inactive under the UI.
            Add<PT.ManualCamera>(manualCamera.gameObject, m => m.overlay = Go("ManualOverlay", ui, false));

            var hints = Go("LookhereTutorials", ui);
            Add<LookhereTutorials>(hints, h =>
            {
                h.elementA = Go("HintElementA", hints); h.elementB = Go("HintElementB", hints);
                h.graph = Go("HintGraph", hints); h.legend = Go("HintLegend", hints);
                h.elementViewMenu = viewGo; h.compoundViewMenu = compoundView;
                h.allGraphs = new[] { graphMenuGo }; h.legendMenu = legendGo;
            });
            // The children are read after LookhereTutorials made them, and each label goes under
            // its hint, not under hints. The keys become Tap_Element, Tap_Two, Tap_Graph and
            // Tap_Legend.
            foreach (Transform hint in hints.transform) L(hint.gameObject, "Text", hint.name.Replace("Hint", "Tap_").Replace("ElementA", "Element").Replace("ElementB", "Two"));

            var egg = Go("EasterEggPopup", ui);
            // The popup plays a jingle and its own confetti particles.
            Add<EasterEggPopup>(egg, p => { p.jingle = Clip("Jingle"); p.effect = Particles(egg, "Confetti"); });
            L(egg, "Text");
        }
    }
}
