// Stand-in for UnityEngine.Debug: logging goes to a list the host and tests read; nothing is printed.
using System.Collections.Generic;

namespace UnityEngine {
    public static class Debug {
        /// <summary>Every message, as "Log: ...", "Warning: ..." or "Error: ...".</summary>
        public static List<string> Logged = new List<string>();

        public static void Log(object message) { Logged.Add("Log: " + message); }
        public static void LogWarning(object message) { Logged.Add("Warning: " + message); }
        public static void LogError(object message) { Logged.Add("Error: " + message); }

        /// <summary>Pauses the editor in Unity; nothing to pause here.</summary>
        public static void Break() {
        }
    }
}
