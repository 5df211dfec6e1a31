// Stand-in for UnityEngine.Bounds: an axis-aligned box given by centre and size.

namespace UnityEngine {
    public struct Bounds {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size) {
            this.center = center;
            this.size = size;
        }

        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        public bool Intersects(Bounds other) {
            Vector3 lo = min, hi = max, olo = other.min, ohi = other.max;
            return lo.x <= ohi.x && hi.x >= olo.x
                && lo.y <= ohi.y && hi.y >= olo.y
                && lo.z <= ohi.z && hi.z >= olo.z;
        }

        /// <summary>Distance along the ray to where it enters the box (slab test).</summary>
        public bool IntersectRay(Ray ray, out float distance) {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            Vector3 lo = min, hi = max;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] l = { lo.x, lo.y, lo.z };
            float[] h = { hi.x, hi.y, hi.z };
            for (int i = 0; i < 3; i++) {
                if (d[i] == 0f) {
                    if (o[i] < l[i] || o[i] > h[i]) {
                        distance = 0f;
                        return false;
                    }
                } else {
                    float t1 = (l[i] - o[i]) / d[i];
                    float t2 = (h[i] - o[i]) / d[i];
                    if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                    if (t1 > tmin) tmin = t1;
                    if (t2 < tmax) tmax = t2;
                }
            }
            if (tmax < tmin || tmax < 0f) {
                distance = 0f;
                return false;
            }
            distance = tmin < 0f ? 0f : tmin;
            return true;
        }
    }
}
