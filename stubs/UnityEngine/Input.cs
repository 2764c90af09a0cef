// Stand-in for Unity's UnityEngine.Input (engine not available here): keys, mouse, touches and
// tilt as fed by the start's commands through Engine (PressKey, Swipe; the tilt stays flat). Each
// queued input step is applied at the start of one frame, so GetKeyDown / TouchPhase.Began are
// seen for exactly one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Input
    {
        internal sealed class Step
        {
            public readonly List<KeyCode> Down = new List<KeyCode>();
            public readonly List<KeyCode> Up = new List<KeyCode>();
            public readonly List<Touch> Touches = new List<Touch>();
            public bool MouseDown;
            public bool MouseUp;
            public bool HasMousePosition;
            public Vector2 MousePosition;
        }

        static readonly List<Step> s_Queue = new List<Step>();
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static readonly bool[] s_MouseHeld = new bool[3];
        static readonly bool[] s_MouseDown = new bool[3];
        static readonly bool[] s_MouseUp = new bool[3];
        static Vector2 s_MousePosition;
        static Vector2 s_MouseDelta;
        static Touch[] s_Touches = new Touch[0];
        internal static Vector3 s_Acceleration = new Vector3(0f, 0f, -1f);

        // The input step applied at the start of the index-th coming frame.
        internal static Step At(int index)
        {
            while (s_Queue.Count <= index) s_Queue.Add(new Step());
            return s_Queue[index];
        }

        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            for (int i = 0; i < 3; i++) { s_MouseDown[i] = false; s_MouseUp[i] = false; }
            s_MouseDelta = new Vector2(0f, 0f);
            s_Touches = new Touch[0];
            if (s_Queue.Count == 0) return;
            Step step = s_Queue[0];
            s_Queue.RemoveAt(0);
            foreach (KeyCode k in step.Down)
                if (s_Held.Add(k)) s_Down.Add(k);
            foreach (KeyCode k in step.Up)
                if (s_Held.Remove(k)) s_Up.Add(k);
            if (step.HasMousePosition)
            {
                s_MouseDelta = new Vector2(step.MousePosition.x - s_MousePosition.x, step.MousePosition.y - s_MousePosition.y);
                s_MousePosition = step.MousePosition;
            }
            // Only button 0 is ever fed, so GetMouseButton(1) and (2) stay false here, unlike
            // Unity, which reports the right and middle buttons.
            if (step.MouseDown && !s_MouseHeld[0]) { s_MouseHeld[0] = true; s_MouseDown[0] = true; }
            if (step.MouseUp && s_MouseHeld[0]) { s_MouseHeld[0] = false; s_MouseUp[0] = true; }
            s_Touches = step.Touches.ToArray();
        }

        internal static void EndFrame() { }

        static KeyCode Parse(string name)
        {
            string n = (name ?? string.Empty).Trim().ToLowerInvariant();
            if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z') return (KeyCode)n[0];
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
            switch (n)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "enter": return KeyCode.KeypadEnter;
            }
            KeyCode k;
            if (Enum.TryParse(n.Replace(" ", string.Empty), true, out k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }

        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && s_MouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && s_MouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && s_MouseUp[button]; }

        public static Vector3 mousePosition { get { return new Vector3(s_MousePosition.x, s_MousePosition.y, 0f); } }

        public static int touchCount { get { return s_Touches.Length; } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Length) throw new ArgumentException("Index out of bounds.");
            return s_Touches[index];
        }

        /// <summary>
        /// Stays the flat reading (0, 0, -1) unless s_Acceleration is changed, where Unity reports
        /// the device's accelerometer each frame.
        /// </summary>
        public static Vector3 acceleration { get { return s_Acceleration; } }

        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Mouse X": return s_MouseDelta.x * 0.1f;
                case "Mouse Y": return s_MouseDelta.y * 0.1f;
                // Horizontal and Vertical jump straight to -1, 0 or 1 here, as GetAxisRaw does;
                // Unity's GetAxis ramps these axes by the input manager's sensitivity and gravity.
                case "Horizontal":
                    return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
                case "Vertical":
                    return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
                default:
                    throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
        }
    }
}
