// Stand-in for UnityEngine.Physics, Collider and Rigidbody: raycasts against enabled colliders'
// world boxes, trigger overlaps checked once a frame, velocities integrated into positions.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    /// <summary>
    /// Moves rigidbodies and reports trigger overlaps between axis-aligned boxes once a frame;
    /// solid colliders never push each other apart or get collision messages.
    /// </summary>
    public static class Physics {
        static Dictionary<long, Collider[]> overlapping = new Dictionary<long, Collider[]>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
            return Raycast(ray, out hitInfo, float.PositiveInfinity, ~(1 << 2));
        }

        /// <summary>The nearest enabled collider the ray enters within distance whose layer is in the mask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) {
            hitInfo = new RaycastHit();
            bool hit = false;
            float best = float.PositiveInfinity;
            foreach (Collider c in LiveColliders()) {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d;
                if (c.bounds.IntersectRay(ray, out d) && d <= distance && d < best) {
                    best = d;
                    hitInfo.collider = c;
                    hitInfo.distance = d;
                    hitInfo.point = ray.GetPoint(d);
                    hit = true;
                }
            }
            return hit;
        }

        static List<Collider> LiveColliders() {
            return Engine.Objects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Collider>()).Where(c => c && c.enabled).ToList();
        }

        /// <summary>Engine: moves rigidbodies, then sends OnTriggerEnter/Stay/Exit(Collider) to both
        /// objects of each pair of overlapping colliders where one is a trigger.</summary>
        internal static void Step(float deltaTime) {
            foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy)) {
                foreach (Rigidbody rb in g.components.OfType<Rigidbody>().ToList()) {
                    // No gravity is added, though Unity's rigidbodies fall by default.
                    if (rb) rb.transform.position = rb.transform.position + rb.velocity * deltaTime;
                }
            }
            List<Collider> colliders = LiveColliders();
            Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) {
                    Collider a = colliders[i], b = colliders[j];
                    // Neither object needs a Rigidbody here, while Unity sends trigger messages
                    // only when one of the pair has one.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.gameObject == b.gameObject) continue;
                    if (a.bounds.Intersects(b.bounds)) now[Key(a, b)] = new[] { a, b };
                }
            }
            foreach (KeyValuePair<long, Collider[]> pair in now) {
                Send(overlapping.ContainsKey(pair.Key) ? "OnTriggerStay" : "OnTriggerEnter", pair.Value[0], pair.Value[1]);
            }
            foreach (KeyValuePair<long, Collider[]> pair in overlapping) {
                if (!now.ContainsKey(pair.Key) && pair.Value[0] && pair.Value[1]) Send("OnTriggerExit", pair.Value[0], pair.Value[1]);
            }
            overlapping = now;
        }

        internal static void Reset() {
            overlapping = new Dictionary<long, Collider[]>();
        }

        static long Key(Collider a, Collider b) {
            return a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
        }

        static void Send(string message, Collider a, Collider b) {
            SendTo(a.gameObject, message, b);
            SendTo(b.gameObject, message, a);
        }

        static void SendTo(GameObject go, string message, Collider other) {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) {
                if (mb && go.activeInHierarchy) Engine.CallMessage(mb, message, other);
            }
        }
    }

    public class Collider : Component {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>Local box, scaled by the transform's lossyScale.</summary>
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public Bounds bounds {
            get {
                Vector3 s = transform.lossyScale;
                // The box ignores the transform's rotation, whereas Unity's bounds enclose a
                // turned collider.
                return new Bounds(transform.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z),
                                  new Vector3(System.Math.Abs(size.x * s.x), System.Math.Abs(size.y * s.y), System.Math.Abs(size.z * s.z)));
            }
        }
    }

    public class Rigidbody : Component {
        public Vector3 velocity = Vector3.zero;
        /// <summary>Kept but not applied: rotation here turns nothing.</summary>
        public Vector3 angularVelocity = Vector3.zero;
        public float mass = 1f;

        /// <summary>Pushes away from the point, full force at the centre fading to none at the radius
        /// (radius 0: no fall-off), applied as a force over one frame.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) {
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            if (explosionRadius > 0f && distance > explosionRadius) return;
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            velocity = velocity + away.normalized * (explosionForce * falloff / mass * Time.deltaTime);
        }
    }
}
