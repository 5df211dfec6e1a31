// Stand-in for UnityEngine.Transform: parent/children and position/scale. Rotation is stored but
// does not turn children (the game only sets it for looks).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class Transform : Component, IEnumerable {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition = Vector3.zero;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>Setting it keeps the world position and scale, as Unity's parent setter does.</summary>
        public Transform parent {
            get { return parentTransform; }
            set {
                Vector3 worldPosition = position;
                Vector3 worldScale = lossyScale;
                SetParentRaw(value);
                Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
                localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
                position = worldPosition;
                Engine.Refresh(gameObject);
            }
        }

        internal void SetParentRaw(Transform value) {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = value;
            if (value != null) value.children.Add(this);
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public IEnumerator GetEnumerator() {
            return new List<Transform>(children).GetEnumerator();
        }

        public Vector3 position {
            get {
                if (parentTransform == null) return localPosition;
                return parentTransform.position + Scale(parentTransform.lossyScale, localPosition);
            }
            set {
                if (parentTransform == null) {
                    localPosition = value;
                } else {
                    Vector3 s = parentTransform.lossyScale;
                    Vector3 d = value - parentTransform.position;
                    localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
                }
            }
        }

        public Vector3 lossyScale {
            get { return parentTransform == null ? localScale : Scale(parentTransform.lossyScale, localScale); }
        }

        /// <summary>
        /// Reads and writes only the local rotation, unlike Unity, where rotation is the world
        /// rotation combined with every parent's.
        /// </summary>
        public Quaternion rotation {
            get { return localRotation; }
            set { localRotation = value; }
        }

        /// <summary>
        /// Adds the offset in world space, unlike Unity, whose one-argument Translate moves along
        /// the transform's own axes.
        /// </summary>
        public void Translate(Vector3 translation) {
            position = position + translation;
        }

        /// <summary>
        /// relativeTo is ignored and the move is always in world space, unlike Unity, which turns
        /// it by the rotation for Space.Self.
        /// </summary>
        public void Translate(float x, float y, float z, Space relativeTo) {
            position = position + new Vector3(x, y, z);
        }

        static Vector3 Scale(Vector3 a, Vector3 b) {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }
    }
}
