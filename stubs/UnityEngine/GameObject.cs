// Stand-in for UnityEngine.GameObject: name, tag, layer, active state, components (with the Unity 3/4
// shortcuts), Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool keepOnLoad;
        internal bool template;
        readonly Transform ownTransform;

        /// <summary>
        /// The tag is a plain field, so any string is kept here, unlike Unity, which throws when a
        /// tag not defined in the project is assigned; the layer likewise keeps any int, where
        /// Unity rejects layers outside 0 to 31.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") {
        }

        public GameObject(string name) {
            this.name = name;
            ownTransform = new Transform();
            ownTransform.gameObject = this;
            components.Add(ownTransform);
            Engine.Register(this);
        }

        public GameObject(string name, params Type[] components) : this(name) {
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return ownTransform; } }
        public GameObject gameObject { get { return this; } }

        public bool activeInHierarchy {
            get {
                Transform parent = ownTransform.parent;
                return activeSelfValue && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        /// <summary>Unity 3/4: reads as activeInHierarchy, writes as SetActive.</summary>
        public bool active {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value) {
            activeSelfValue = value;
            Engine.Refresh(this);
        }

        /// <summary>Unity 3/4: sets the object and all its descendants.</summary>
        public void SetActiveRecursively(bool state) {
            SetRecursively(ownTransform, state);
            Engine.Refresh(this);
        }

        static void SetRecursively(Transform t, bool state) {
            t.gameObject.activeSelfValue = state;
            foreach (Transform child in t.children) SetRecursively(child, state);
        }

        /// <summary>A template (Engine.Prefab) or a child of one.</summary>
        internal bool IsTemplate { get { return ownTransform.root.gameObject.template; } }

        public Component AddComponent(Type componentType) {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            // As Unity's serializer does, serialized lists and one-dimensional arrays start empty, never null.
            foreach (System.Reflection.FieldInfo f in componentType.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)) {
                // Any public field counts as serialized here, even one marked [NonSerialized], so
                // such a list gets an empty instance; Unity leaves it at whatever its field
                // initializer gives, null if none.
                bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                bool listType = f.FieldType.IsArray && f.FieldType.GetArrayRank() == 1 || (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>));
                if (serialized && listType && f.GetValue(c) == null) {
                    f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
                }
            }
            c.gameObject = this;
            components.Add(c);
            Engine.Refresh(this);
            return c;
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        public Component GetComponent(Type type) {
            return components.FirstOrDefault(c => c && type.IsInstanceOfType(c));
        }

        public T GetComponent<T>() where T : Component {
            return (T)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>() where T : Component {
            return components.Where(c => c).OfType<T>().ToArray();
        }

        /// <summary>Depth first, self included, only on active objects (as Unity 4).</summary>
        public T GetComponentInChildren<T>() where T : Component {
            return (T)GetComponentInChildren(typeof(T));
        }

        Component GetComponentInChildren(Type type) {
            if (!activeInHierarchy) return null;
            Component found = GetComponent(type);
            if (found) return found;
            foreach (Transform child in ownTransform.children) {
                found = child.gameObject.GetComponentInChildren(type);
                if (found) return found;
            }
            return null;
        }

        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        /// <summary>The first live, active scene object with that name.</summary>
        public static GameObject Find(string name) {
            return Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        /// <summary>Calls the named method (any access, no or one argument) on every MonoBehaviour here;
        /// as in Unity, an inactive object gets no messages.</summary>
        public void SendMessage(string methodName) {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value) {
            if (destroyed || IsTemplate || !activeInHierarchy) return;
            foreach (Component c in components.ToList()) {
                if (c is MonoBehaviour && c) Engine.CallMessage(c, methodName, value);
            }
        }
    }
}
