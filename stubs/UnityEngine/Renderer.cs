// Stand-in for UnityEngine.Renderer and Material: nothing is drawn; the renderer has world bounds
// from a local size and the material records the values set on it.
using System.Collections.Generic;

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
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string propertyName, float value) {
            floats[propertyName] = value;
        }

        public float GetFloat(string propertyName) {
            float value;
            return floats.TryGetValue(propertyName, out value) ? value : 0f;
        }
    }
}
