// Stand-in for UnityEngine.AnimationCurve and UnityEngine.Keyframe: a curve through (time, value) keys,
// evaluated with straight lines between keys (Unity's tangents are not modelled).
using System.Collections.Generic;

namespace UnityEngine {
    public struct Keyframe {
        public float time;
        public float value;

        public Keyframe(float time, float value) {
            this.time = time;
            this.value = value;
        }
    }

    public class AnimationCurve {
        readonly List<Keyframe> keys = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys) {
            this.keys.AddRange(keys);
            this.keys.Sort((a, b) => a.time.CompareTo(b.time));
        }

        /// <summary>The value at time: 0 with no keys, held flat before the first and after the last key.</summary>
        public float Evaluate(float time) {
            if (keys.Count == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Count; i++) {
                if (time <= keys[i].time) {
                    Keyframe a = keys[i - 1], b = keys[i];
                    float span = b.time - a.time;
                    return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
                }
            }
            return keys[keys.Count - 1].value;
        }
    }
}
