// Scene "Solar": the planet buttons and the solar viewer, as the scene file and inspector would hold them.
using UnityEngine;
using static StandInPlayer.Kit;

namespace StandInPlayer
{
    [Player.Scene("Solar")]
    public static class SolarScene
    {
        public static void Build(string scene)
        {
            var uiRoot = GeneralScene.SceneRoot(scene);
            QuitButton(uiRoot);
            Camera("MainCamera", true);
            var select = Go("PlanetSelection", uiRoot);
            var v = Add<Solar_Viewer>(Go("Solar_Viewer", uiRoot));
            // GeneralScene.Viewer gets the selection object, the panel field name, a play method
            // name and tab/method name pairs. The frame and toggles below hang from the object it
            // returns.
            var main = GeneralScene.Viewer(v, select, "planetSelectionPanel", "PlayPlanetName", new[] { "FunFactTab", "SetFunFact", "StatsTab", "SetStats", "SatelliteTab", "ToggleSatellite" });
            // planetParent and satelliteParent are created under viewedObjectParent, so that field
            // must already be set when this runs; it is not assigned here.
            v.planetParent = Go("Planet", v.viewedObjectParent.gameObject).transform;
            v.satelliteParent = Go("Satellite", v.viewedObjectParent.gameObject).transform;
            v.viewerColoredWidgets = new UIWidget[] { Sprite(main, "Frame", "frame") };
            v.planetRotationToggle = Add<UIToggle>(Go("RotationToggle", main));
            // Each toggle's onChange calls a Solar_Viewer method by its string name, so the name
            // must match a method on Solar_Viewer.
            v.planetRotationToggle.onChange.Add(Call(v, "TogglePlanetRotation"));
            v.dayNightToggle = Add<UIToggle>(Go("DayNightToggle", main));
            v.dayNightToggle.onChange.Add(Call(v, "ToggleDayNight"));

            // The Sun has no satellite, so Planet gives it no texture holder and a null satellite
            // prefab.
            Planet(select, v, "Sun", null, "Diameter: 1,392,000 km\nSurface: 5,500 C");
            var earth = Planet(select, v, "Earth", "Moon", "Diameter: 12,742 km\nDay: 24 hours");
            // The Moon button reuses Earth's Solar_Stats for SetInfo and passes true to
            // OpenViewer, where planet buttons pass false.
            var moon = Button(select, "Moon", v, "SetInfo", earth);
            moon.GetComponent<UIButton>().onClick.Add(Call(v, "OpenViewer", true));
            Label(moon, "Label", "Moon", "Moon");
        }

        /// A planet button: its Solar_Stats, and SetInfo + OpenViewer wired as the inspector holds them.
        static Solar_Stats Planet(GameObject select, Solar_Viewer v, string name, string satellite, string stats)
        {
            var planet = Prefab("Planet_" + name);
            Add<MeshRenderer>(planet);
            Add<RotateOverTime>(planet, r => r.RotateAmount = new Vector3(0, 1, 0));
            // Only planets with a satellite get a Solar_TextureHolder, holding 4x4 textures named
            // after the planet, such as "EarthDay".
            if (satellite != null) Add<Solar_TextureHolder>(planet, t => { t.dayTexture = new Texture2D(4, 4) { name = name + "Day" }; t.nightTexture = new Texture2D(4, 4) { name = name + "Night" }; });
            var b = Button(select, name);
            Label(b, "Label", name, name);
            var s = Add<Solar_Stats>(b, x => { x.satelliteName = satellite; x.stats = stats; x.planetPrefab = planet; x.satellitePrefab = satellite != null ? Prefab("Satellite_" + satellite) : null; });
            var button = b.GetComponent<UIButton>();
            // SetInfo with this button's stats is added before OpenViewer(false).
            button.onClick.Add(Call(v, "SetInfo", s));
            button.onClick.Add(Call(v, "OpenViewer", false));
            return s;
        }
    }
}
