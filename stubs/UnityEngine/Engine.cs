// Stand-in for the Unity player loop (Engine, host-facing), UnityEngine.Time and
// UnityEngine.Application: the object registry, the lifecycle messages by name, coroutines,
// end-of-frame destroys and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static bool loading;
        internal static string pendingLevel;

        /// <summary>Set by the host: builds the named scene in code.</summary>
        public static Action<string> SceneLoader;

        /// <summary>Live scene objects (not destroyed, not templates), in creation order.</summary>
        public static IEnumerable<GameObject> Objects {
            get { return all.Where(g => !g.destroyed && !g.IsTemplate).ToList(); }
        }

        internal static void Register(GameObject go) {
            all.Add(go);
        }

        /// <summary>A template object: never found, never messaged; Instantiate gives a live clone.</summary>
        public static GameObject Prefab(string name) {
            GameObject go = new GameObject(name);
            go.template = true;
            return go;
        }

        /// <summary>One frame: Start, Update, coroutines, physics, OnGUI, then end of frame.</summary>
        public static void Step(float deltaTime) {
            Time.Advance(deltaTime);
            foreach (MonoBehaviour b in LiveBehaviours()) {
                if (b && b.isOn && !b.started) {
                    b.started = true;
                    CallMessage(b, "Start", null);
                }
            }
            // Only Start, Update, OnGUI and the end-of-frame work happen in a frame here; no
            // FixedUpdate or LateUpdate message is ever sent. Unity also sends LateUpdate after
            // Update, and FixedUpdate on its fixed physics steps.
            foreach (MonoBehaviour b in LiveBehaviours()) {
                if (b && b.isOn && b.started) CallMessage(b, "Update", null);
            }
            ResumeCoroutines();
            // Physics advances exactly once per frame, after Update and coroutines, by the frame's
            // scaled delta. Unity instead steps physics on a fixed timestep, zero or more times a
            // frame, before Update.
            Physics.Step(Time.deltaTime);
            GUILayout.BeginPass();
            foreach (MonoBehaviour b in LiveBehaviours()) {
                // OnGUI is called once per frame here. Unity calls it at least twice a frame (a
                // layout and a repaint event), plus once per input event, so per-call counters or
                // toggles in OnGUI behave differently.
                if (b && b.isOn) CallMessage(b, "OnGUI", null);
            }
            List<KeyValuePair<Object, float>> due = destroyQueue.Where(d => d.Value <= Time.time).ToList();
            destroyQueue.RemoveAll(d => d.Value <= Time.time);
            foreach (KeyValuePair<Object, float> d in due) DestroyNow(d.Key);
            if (pendingLevel != null) LoadLevelNow(pendingLevel);
            Input.EndFrame();
        }

        /// <summary>Destroys every scene object but the DontDestroyOnLoad ones, then builds the named
        /// scene; Awake/OnEnable of what the loader made run after it returns.</summary>
        public static void LoadLevelNow(string name) {
            pendingLevel = null;
            foreach (GameObject go in all.ToList()) {
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            }
            Application.loadedLevelName = name;
            Time.levelLoadTime = Time.time;
            loading = true;
            try {
                if (SceneLoader != null) SceneLoader(name);
            } finally {
                loading = false;
            }
            foreach (GameObject go in all.ToList()) {
                if (!go.destroyed && go.transform.parent == null) Refresh(go);
            }
        }

        /// <summary>Drops every object, coroutine and pending action, for tests; behaviours get
        /// OnDestroy first, so they let go of static events as at the application's end.</summary>
        public static void Reset() {
            foreach (MonoBehaviour b in all.Where(g => !g.destroyed).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList()) {
                SendDestroyMessages(b);
            }
            foreach (GameObject go in all) {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            all.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            pendingLevel = null;
            loading = false;
            Time.Reset();
            Application.loadedLevelName = "";
            Physics.Reset();
            AudioSource.Played.Clear();
        }

        /// <summary>Host: the application quits; OnApplicationQuit goes to every live behaviour.</summary>
        public static void Quit() {
            foreach (MonoBehaviour b in LiveBehaviours()) CallMessage(b, "OnApplicationQuit", null);
        }

        static List<MonoBehaviour> LiveBehaviours() {
            return Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        /// <summary>Brings the behaviours of go and its children up to date with their active and
        /// enabled state: Awake once, OnEnable/OnDisable on change; deactivation ends coroutines.</summary>
        internal static void Refresh(GameObject go) {
            if (loading || go.destroyed || go.IsTemplate) return;
            foreach (Component c in go.components.ToList()) {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.destroyed) continue;
                if (go.activeInHierarchy && !b.awoken) {
                    b.awoken = true;
                    CallMessage(b, "Awake", null);
                }
                if (b.destroyed) continue;
                bool on = go.activeInHierarchy && b.enabledValue;
                if (on && !b.isOn) {
                    b.isOn = true;
                    CallMessage(b, "OnEnable", null);
                } else if (!on && b.isOn) {
                    b.isOn = false;
                    CallMessage(b, "OnDisable", null);
                }
                if (!go.activeInHierarchy) StopCoroutines(b, null);
            }
            foreach (Transform child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        internal static void QueueDestroy(Object obj, float due) {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, due));
        }

        internal static void DestroyNow(Object obj) {
            if (!obj) return;
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null) {
                List<GameObject> hierarchy = new List<GameObject>();
                Collect(go.transform, hierarchy);
                foreach (GameObject g in hierarchy) {
                    foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) SendDestroyMessages(b);
                }
                go.transform.SetParentRaw(null);
                foreach (GameObject g in hierarchy) {
                    foreach (Component c in g.components) c.destroyed = true;
                    g.destroyed = true;
                    all.Remove(g);
                }
            } else if (component != null) {
                if (component is MonoBehaviour) SendDestroyMessages((MonoBehaviour)component);
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            } else {
                CallMessage(obj, "OnDestroy", null);
                obj.destroyed = true;
            }
        }

        static void Collect(Transform t, List<GameObject> into) {
            into.Add(t.gameObject);
            foreach (Transform child in t.children) Collect(child, into);
        }

        static void SendDestroyMessages(MonoBehaviour b) {
            if (b.isOn) {
                b.isOn = false;
                CallMessage(b, "OnDisable", null);
            }
            if (b.awoken) CallMessage(b, "OnDestroy", null);
        }

        /// <summary>The method of that name with no or one parameter, any access, searched from the
        /// most derived class up.</summary>
        internal static MethodInfo FindMethod(Type type, string name) {
            string key = type.FullName + "." + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType) {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls the named method if the target has it, passing value when it takes an
        /// argument; an IEnumerator result runs as a coroutine. Exceptions are logged, as in Unity.</summary>
        internal static void CallMessage(object target, string name, object value) {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return;
            object result;
            try {
                result = m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { value } : null);
            } catch (TargetInvocationException e) {
                LogException(e.InnerException);
                return;
            } catch (ArgumentException e) {
                LogException(e);
                return;
            }
            IEnumerator routine = result as IEnumerator;
            MonoBehaviour owner = target as MonoBehaviour;
            // Any message whose method returns an IEnumerator is started as a coroutine, including
            // Awake, Update and OnGUI. Unity runs only some messages as coroutines, Start among
            // them.
            if (routine != null && owner != null) StartCoroutine(owner, routine, null);
        }

        public static void LogException(Exception e) {
            string trace = (e.StackTrace ?? "").Split('\n')[0].Trim();
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + trace);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName, startFrame = Time.frameCount };
            coroutines.Add(c);
            MoveNext(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName) {
            foreach (Coroutine c in coroutines) {
                if (ReferenceEquals(c.owner, owner) && (methodName == null || c.methodName == methodName)) c.done = true;
            }
        }

        static void ResumeCoroutines() {
            foreach (Coroutine c in coroutines.ToList()) {
                if (c.done || c.startFrame == Time.frameCount) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) {
                    c.done = true;
                    continue;
                }
                if (c.current is WaitForSeconds && Time.time < c.waitUntil) continue;
                if (c.current is Coroutine && !((Coroutine)c.current).done) continue;
                MoveNext(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void MoveNext(Coroutine c) {
            bool more;
            try {
                more = c.routine.MoveNext();
            } catch (Exception e) {
                LogException(e);
                more = false;
            }
            if (!more) {
                c.done = true;
                return;
            }
            c.current = c.routine.Current;
            WaitForSeconds wait = c.current as WaitForSeconds;
            if (wait != null) c.waitUntil = Time.time + wait.seconds;
        }
    }

    public static class Time {
        internal static float levelLoadTime;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }

        internal static void Advance(float dt) {
            // The delta is scaled but not capped, whereas Unity also clamps deltaTime to
            // Time.maximumDeltaTime. For example, Step(1f) at timeScale 1 moves time here by a
            // full second in one frame.
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset() {
            time = 0f;
            deltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
            levelLoadTime = 0f;
        }
    }

    public static class Application {
        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>
        /// A fixed value: every run reports LinuxPlayer, whereas Unity reports the platform the
        /// player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        /// <summary>Loads the scene at the end of the frame (Unity 3/4).</summary>
        public static void LoadLevel(string name) {
            Engine.pendingLevel = name;
        }
    }
}
