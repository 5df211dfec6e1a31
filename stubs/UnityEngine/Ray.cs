// Stand-in for UnityEngine.Ray and UnityEngine.RaycastHit: a ray and what a raycast hit.

namespace UnityEngine {
    public struct Ray {
        Vector3 _direction;

        public Vector3 origin;

        public Ray(Vector3 origin, Vector3 direction) {
            this.origin = origin;
            _direction = direction.normalized;
        }

        public Vector3 direction {
            get { return _direction; }
            set { _direction = value.normalized; }
        }

        public Vector3 GetPoint(float distance) {
            return origin + _direction * distance;
        }
    }

    public struct RaycastHit {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }
}
