// Stand-in for UnityEngine.PlayerPrefs: key/value settings kept in PlayerPrefs.txt in the folder named by
// the environment variable PLAYERPREFS_DIR (default: the current directory), written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {
    public static class PlayerPrefs {
        static Dictionary<string, string> entries;

        static string FilePath {
            get {
                string dir = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Directory.GetCurrentDirectory();
                return Path.Combine(dir, "PlayerPrefs.txt");
            }
        }

        /// <summary>Host: forgets what was loaded, so the next access reads the file (PLAYERPREFS_DIR may have changed).</summary>
        public static void Reload() {
            entries = null;
        }

        static Dictionary<string, string> Entries {
            get {
                if (entries == null) {
                    entries = new Dictionary<string, string>();
                    string path = FilePath;
                    if (File.Exists(path)) {
                        foreach (string line in File.ReadAllLines(path)) {
                            int eq = FindSeparator(line);
                            if (eq < 0) continue;
                            entries[Unescape(line.Substring(0, eq))] = Unescape(line.Substring(eq + 1));
                        }
                    }
                }
                return entries;
            }
        }

        static void Write() {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> kvp in entries) {
                sb.Append(Escape(kvp.Key)).Append('=').Append(Escape(kvp.Value)).Append('\n');
            }
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, sb.ToString());
        }

        static string Escape(string s) {
            return s.Replace("\\", "\\\\").Replace("=", "\\=").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s) {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++) {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length) {
                    char n = s[++i];
                    sb.Append(n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                } else {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>Index of the first '=' that is not escaped.</summary>
        static int FindSeparator(string line) {
            for (int i = 0; i < line.Length; i++) {
                if (line[i] == '\\') i++;
                else if (line[i] == '=') return i;
            }
            return -1;
        }

        static void Set(string key, string value) {
            Entries[key] = value;
            Write();
        }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue) {
            string s;
            int v;
            // A value stored with SetString that reads as a whole number is returned here as an
            // int; Unity keeps the type each key was set with, and GetInt on a string key gives
            // the default.
            if (Entries.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v)) return v;
            return defaultValue;
        }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue) {
            string s;
            return Entries.TryGetValue(key, out s) ? s : defaultValue;
        }

        public static bool HasKey(string key) { return Entries.ContainsKey(key); }
    }
}
