// Stand-in for UnityEngine.Behaviour, MonoBehaviour, ScriptableObject, Coroutine and WaitForSeconds:
// the enabled flag, the coroutine calls and the data-asset base class.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine {
    public class Behaviour : Component {
        internal bool enabledValue = true;

        /// <summary>A disabled MonoBehaviour gets OnDisable and no Update/OnGUI until enabled again.</summary>
        public bool enabled {
            get { return enabledValue; }
            set {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour) Engine.Refresh(gameObject);
            }
        }
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken;
        internal bool started;
        internal bool isOn;

        /// <summary>Runs the routine at once up to its first yield, then once a frame after Update.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) {
            return Engine.StartCoroutine(this, routine, null);
        }

        /// <summary>Starts the named IEnumerator method (any access, no argument).</summary>
        public Coroutine StartCoroutine(string methodName) {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        /// <summary>Stops the coroutines started by name with StartCoroutine(string).</summary>
        public void StopCoroutine(string methodName) {
            Engine.StopCoroutines(this, methodName);
        }
    }

    public class ScriptableObject : Object {
        /// <summary>Makes the asset and, as Unity, calls its Awake and OnEnable if it has them.</summary>
        public static T CreateInstance<T>() where T : ScriptableObject {
            T instance = (T)Activator.CreateInstance(typeof(T), true);
            Engine.CallMessage(instance, "Awake", null);
            Engine.CallMessage(instance, "OnEnable", null);
            return instance;
        }
    }

    /// <summary>A running coroutine; yielding it waits until it has finished.</summary>
    public sealed class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object current;
        internal float waitUntil;
        internal int startFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }
}
