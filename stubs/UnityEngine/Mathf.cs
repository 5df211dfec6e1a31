// Stand-in for UnityEngine.Mathf: float maths helpers the game calls.
using System;

namespace UnityEngine {
    public static class Mathf {
        public const float PI = (float)Math.PI;

        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int i) { return Math.Abs(i); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }

        /// <summary>Rounds to the nearest integer, halves to even (as Unity's).</summary>
        public static float Round(float f) { return (float)Math.Round(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }

        public static float Clamp01(float value) { return value < 0f ? 0f : value > 1f ? 1f : value; }

        /// <summary>Interpolates from a to b, t clamped to 0..1.</summary>
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }
}
