// Stand-in for UnityEngine.Random: a seedable pseudo-random source (Unity 4 shape, settable seed).
using System;

namespace UnityEngine {
    public static class Random {
        static int _seed = Environment.TickCount;
        static System.Random _rng = new System.Random(_seed);

        /// <summary>Setting the seed restarts the sequence, so runs repeat.</summary>
        public static int seed {
            get { return _seed; }
            set {
                _seed = value;
                _rng = new System.Random(value);
            }
        }

        /// <summary>A float in 0..1, both ends included.</summary>
        public static float value {
            get { return _rng.Next(0, 16777217) / 16777216f; }
        }

        /// <summary>An int from min up to but not including max (min when max &lt;= min).</summary>
        public static int Range(int min, int max) {
            if (max <= min) return min;
            return _rng.Next(min, max);
        }

        /// <summary>A float from min to max, both ends included.</summary>
        public static float Range(float min, float max) {
            return min + (max - min) * value;
        }
    }
}
