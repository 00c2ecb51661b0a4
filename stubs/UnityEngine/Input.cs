// Stand-in for UnityEngine.Input (Unity is not available here): mouse, keys and gyro as the
// console player sets them for a frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Mouse0 = 323 }

    public class Gyroscope
    {
        public bool enabled;
        public Quaternion attitude = Quaternion.identity;
        public Vector3 gravity = new Vector3(0, -1, 0);
    }

    public static class Input
    {
        static readonly HashSet<int> buttons = new HashSet<int>(), down = new HashSet<int>(), up = new HashSet<int>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static Vector3 acceleration = new Vector3(0, -1, 0);
        public static readonly Gyroscope gyro = new Gyroscope();

        /// <summary>
        /// SetMouse only ever presses button 0, so every other button number always reads false.
        /// </summary>
        public static bool GetMouseButton(int b) { return buttons.Contains(b); }
        public static bool GetMouseButtonDown(int b) { return down.Contains(b); }
        public static bool GetMouseButtonUp(int b) { return up.Contains(b); }
        public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }

        /// The player's input for the coming frame.
        public static void SetMouse(Vector3 position, bool pressed)
        {
            mousePosition = position;
            if (pressed && !buttons.Contains(0)) { buttons.Add(0); down.Add(0); }
            if (!pressed && buttons.Contains(0)) { buttons.Remove(0); up.Add(0); }
        }

        public static void SetKeyDown(KeyCode k) { keysDown.Add(k); }

        internal static void EndFrame() { down.Clear(); up.Clear(); keysDown.Clear(); }
        internal static void Reset() { EndFrame(); buttons.Clear(); mousePosition = Vector3.zero; }
    }
}
