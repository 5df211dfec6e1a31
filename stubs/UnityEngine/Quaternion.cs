// Stand-in for UnityEngine.Quaternion: a rotation (identity and Euler are all the game builds).
using System;

namespace UnityEngine {
    public struct Quaternion {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        /// <summary>Rotation of z degrees about z, then x about x, then y about y (Unity's order).</summary>
        public static Quaternion Euler(float x, float y, float z) {
            double d = Math.PI / 360.0;
            double cx = Math.Cos(x * d), sx = Math.Sin(x * d);
            double cy = Math.Cos(y * d), sy = Math.Sin(y * d);
            double cz = Math.Cos(z * d), sz = Math.Sin(z * d);
            return new Quaternion(
                (float)(cy * sx * cz + sy * cx * sz),
                (float)(sy * cx * cz - cy * sx * sz),
                (float)(cy * cx * sz - sy * sx * cz),
                (float)(cy * cx * cz + sy * sx * sz));
        }
    }
}
