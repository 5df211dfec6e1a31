// Stand-in for UnityEngine.GUILayout: no layout or drawing; buttons are recorded and the host can click one.
using System.Collections.Generic;

namespace UnityEngine {
    public static class GUILayout {
        static string pendingClick;
        static string passClick;

        /// <summary>The texts of the buttons drawn in the last OnGUI pass.</summary>
        public static List<string> Drawn = new List<string>();

        /// <summary>Host: the next pass returns true once for the first button with this text.</summary>
        public static void Click(string text) { pendingClick = text; }

        /// <summary>Engine: starts an OnGUI round.</summary>
        internal static void BeginPass() {
            Drawn.Clear();
            passClick = pendingClick;
            pendingClick = null;
        }

        public static bool Button(string text) {
            Drawn.Add(text);
            if (passClick != null && passClick == text) {
                passClick = null;
                return true;
            }
            return false;
        }

        public static void BeginArea(Rect screenRect) {
        }

        public static void EndArea() {
        }

        public static void BeginHorizontal() {
        }

        public static void EndHorizontal() {
        }

        public static void BeginVertical() {
        }

        public static void EndVertical() {
        }
    }
}
