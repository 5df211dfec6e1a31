// Stand-in for UnityEngine.Renderer and Material: nothing is drawn; the renderer has world bounds
// from a local size; the material accepts the values set on it and keeps none.

namespace UnityEngine {
    public class Renderer : Component {
        public bool enabled = true;
        /// <summary>Local size of what is drawn, scaled by lossyScale, centred on the transform.</summary>
        public Vector3 size = Vector3.one;
        public Material material = new Material();

        public Bounds bounds {
            get {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position,
                                  new Vector3(System.Math.Abs(size.x * s.x), System.Math.Abs(size.y * s.y), System.Math.Abs(size.z * s.z)));
            }
        }
    }

    public class Material : Object {
        public void SetFloat(string propertyName, float value) {
        }
    }
}
