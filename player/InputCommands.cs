// The player's touch, gesture, key, tracking, contact and prompt commands.
using System.Globalization;
using UnityEngine;

namespace StandInPlayer
{
    /// <summary>
    /// Each command here is a static method that the Player constructor registers through its
    /// [Player.Command] attribute. It receives the whole command line split on spaces, command word
    /// first, so a[1] is the first argument.
    /// </summary>
    public static class InputCommands
    {
        /// The object's point on the screen, through the camera that draws it.
        public static Vector2 ScreenPoint(GameObject go)
        {
            // Objects under a UIRoot take their pixel from the UI camera and all others from the
            // main camera, because the wrong camera would give a wrong screen point.
            var cam = go.GetComponentInParent<UIRoot>() != null ? UICamera.mainCamera : Camera.main;
            if (cam == null) throw new Player.PlayerException("no camera shows " + go.name);
            return cam.WorldToScreenPoint(go.transform.position);
        }

        /// <summary>
        /// Invariant culture, so "0.5" parses as one half on any machine locale.
        /// </summary>
        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        [Player.Command("touch")]
        static void Touch(string[] a)
        {
            var pos = a.Length > 1 ? ScreenPoint(Player.Find(a[1])) : new Vector2(Screen.width / 2f, Screen.height / 2f);
            // The mouse stays held across one frame before it is released, so scripts that poll
            // the button see it pressed.
            Input.SetMouse(pos, true);
            FingerGestures.Touch(pos);
            StandIn.Frame();
            Input.SetMouse(pos, false);
        }

        [Player.Command("drag")]
        static void Drag(string[] a)
        {
            var from = ScreenPoint(Player.Find(a[1]));
            var delta = new Vector2(F(a[2]), F(a[3]));
            Input.SetMouse(from, true);
            StandIn.Frame();
            // The start is held for one frame, then the gesture's callback moves the held mouse
            // along. The release lands at from plus delta, so from (100, 200) with "drag X 50 0"
            // releases at (150, 200).
            FingerGestures.Drag(from, delta, 10, p => Input.SetMouse(p, true));
            Input.SetMouse(from + delta, false);
        }

        [Player.Command("pinch")]
        static void Pinch(string[] a) { FingerGestures.Pinch(new Vector2(Screen.width / 2f, Screen.height / 2f), F(a[1])); }

        [Player.Command("twotap")]
        static void TwoTap(string[] a)
        {
            FingerGestures.TwoFingerTap(a.Length > 1 ? ScreenPoint(Player.Find(a[1])) : new Vector2(Screen.width / 2f, Screen.height / 2f));
        }

        [Player.Command("key")]
        static void Key(string[] a)
        {
            KeyCode key;
            // TryParse ignores case. IsDefined also rejects a number that parses but names no key.
            // The error message lists every key name.
            if (a.Length < 2 || !System.Enum.TryParse(a[1], true, out key) || !System.Enum.IsDefined(typeof(KeyCode), key))
                throw new Player.PlayerException("no key named " + (a.Length < 2 ? "" : a[1]) + " (keys: " + string.Join(", ", System.Enum.GetNames(typeof(KeyCode))) + ")");
            Input.SetKeyDown(key);
        }

        [Player.Command("track")]
        static void Track(string[] a)
        {
            var target = Player.Find(a[1]).GetComponent<Vuforia.TrackableBehaviour>();
            if (target == null) throw new Player.PlayerException(a[1] + " is not an image target");
            // Only the word "found" tracks the target; any other word loses it.
            target.SetStatus(a[2] == "found" ? Vuforia.TrackableBehaviour.Status.TRACKED : Vuforia.TrackableBehaviour.Status.NOT_FOUND);
        }

        [Player.Command("hit")]
        static void Hit(string[] a) { Physics.Contact(Player.Find(a[1]), Player.Find(a[2])); }

        [Player.Command("answer")]
        static void Answer(string[] a)
        {
            var text = string.Join(" ", a, 1, a.Length - 1);
            // The words after the command are rejoined with single spaces, and exactly "cancel"
            // answers with null.
            Prime31.EtceteraAndroid.Answer(text == "cancel" ? null : text);
        }
    }
}
