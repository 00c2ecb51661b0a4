// Scene "Anatomy": a body system with its part sets (gender, zoom, labels) and the buttons that switch them.
using UnityEngine;
using static StandInPlayer.Kit;

namespace StandInPlayer
{
    /// <summary>
    /// No build index is given, so the scene registers with -1 and is reached only by name.
    /// </summary>
    [Player.Scene("Anatomy")]
    public static class AnatomyScene
    {
        public static void Build(string scene)
        {
            var uiRoot = GeneralScene.SceneRoot(scene);
            QuitButton(uiRoot);
            Camera("MainCamera", true).transform.position = new Vector3(0, 1, -5);
            var body = Go("Skeleton");
            var m = Add<Anatomy_SystemMetaData>(body);
            m.positionerObject = Go("Positioner").transform;
            m.objectRotation = Add<RotateOverTime>(body, r => r.RotateAmount = new Vector3(0, 0.5f, 0));
            Add<Animation>(body, a => a.AddClip(new AnimationClip { length = 2 }, "Intro"));
            m.labelsToggler = Go("Labels", body);
            foreach (var l in new[] { "Skull", "Ribs", "Femur" }) Label(m.labelsToggler, l, l);
            m.wholeBodyObjects = new[] { Go("Whole", body) };
            m.headObjects = new[] { Go("Head", body) };
            m.torsoObjects = new[] { Go("Torso", body) };
            m.armObjects = new[] { Go("Arm", body) };
            m.legObjects = new[] { Go("Leg", body) };
            // The gender sets sit inside the Whole and Torso parts, one of each per gender.
            m.maleObjects = new[] { Go("Male", m.wholeBodyObjects[0]), Go("Male", m.torsoObjects[0]) };
            m.femaleObjects = new[] { Go("Female", m.wholeBodyObjects[0]), Go("Female", m.torsoObjects[0]) };
            var zooms = new[] { "Whole", "Head", "Torso", "Arm", "Leg" };
            m.pivotPositions = new Transform[zooms.Length];
            var ui = Go("AnatomyUI", uiRoot);
            // Zoom i gets pivot Pivot_<zoom> and a button <zoom>Button calling SetZoom<zoom>, so
            // pivotPositions follows the zooms' order. The y position is 1.5 - 0.4i, from Whole at
            // 1.5 down to Leg at -0.1. The scale is 1 for Whole and 2 for the rest.
            for (int i = 0; i < zooms.Length; i++)
            {
                m.pivotPositions[i] = Go("Pivot_" + zooms[i], body).transform;
                m.pivotPositions[i].localPosition = new Vector3(0, 1.5f - i * 0.4f, 0);
                m.pivotPositions[i].localScale = Vector3.one * (i == 0 ? 1 : 2);
                Button(ui, zooms[i] + "Button", m, "SetZoom" + zooms[i]);
            }
            // Each pair of buttons calls one method, with the last argument telling them apart:
            // true for male or show, false for female or hide.
            Button(ui, "MaleButton", m, "SetGender", true);
            Button(ui, "FemaleButton", m, "SetGender", false);
            Button(ui, "ShowLabelsButton", m, "SetLabels", true);
            Button(ui, "HideLabelsButton", m, "SetLabels", false);
        }
    }
}
