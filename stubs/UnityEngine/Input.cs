// Stand-in for UnityEngine.Input: keys, mouse and axes, fed by the host and cleared at the end of each frame.
using System.Collections.Generic;

namespace UnityEngine {
    public static class Input {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<int> buttonsHeld = new HashSet<int>();
        static readonly HashSet<int> buttonsDown = new HashSet<int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; private set; }

        /// <summary>True in the frame the key went down.</summary>
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>True in the frame the button went down.</summary>
        public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }

        /// <summary>The axis value set for this frame, else 0.</summary>
        public static float GetAxis(string axisName) {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        /// <summary>Host: the key goes down this frame.</summary>
        public static void SetKeyDown(KeyCode key) { keysDown.Add(key); }

        /// <summary>Host: moves the mouse (screen pixels, origin bottom left).</summary>
        public static void SetMousePosition(Vector3 position) { mousePosition = position; }

        /// <summary>Host: presses or releases a mouse button; a press counts as down for this frame.</summary>
        public static void SetMouseButton(int button, bool down) {
            if (down) {
                if (buttonsHeld.Add(button)) buttonsDown.Add(button);
            } else {
                buttonsHeld.Remove(button);
            }
        }

        /// <summary>Host: sets an axis (e.g. "Mouse ScrollWheel") for this frame.</summary>
        public static void SetAxis(string name, float value) { axes[name] = value; }

        /// <summary>Engine: ends the frame, so one-frame input is gone.</summary>
        internal static void EndFrame() {
            keysDown.Clear();
            buttonsDown.Clear();
            axes.Clear();
        }
    }
}
