// Stand-in for UnityEngine.Object: names, Unity's "fake null" for destroyed objects, Instantiate
// (clones a GameObject hierarchy and points references inside it at the clones), Destroy and the
// scene-wide look-ups.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
    public class Object {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        string objectName = "";

        public virtual string name {
            get { return objectName; }
            set { objectName = value; }
        }

        public static implicit operator bool(Object exists) {
            return !ReferenceEquals(exists, null) && !exists.destroyed;
        }

        public static bool operator ==(Object a, Object b) {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) {
            return !(a == b);
        }

        public override bool Equals(object other) {
            if (other == null) return !this;
            Object o = other as Object;
            return !ReferenceEquals(o, null) && this == o;
        }

        public override int GetHashCode() {
            return id;
        }

        public override string ToString() {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj) {
            Destroy(obj, 0f);
        }

        /// <summary>Destroys the object at the end of the first frame at least delay seconds away.</summary>
        public static void Destroy(Object obj, float delay) {
            if (!obj) return;
            Engine.QueueDestroy(obj, Time.time + delay);
        }

        /// <summary>The object's root survives Application.LoadLevel.</summary>
        public static void DontDestroyOnLoad(Object target) {
            GameObject go = target as GameObject;
            Component component = target as Component;
            if (component != null) go = component.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object FindObjectOfType(Type type) {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static T FindObjectOfType<T>() where T : Object {
            return (T)FindObjectOfType(typeof(T));
        }

        /// <summary>Live objects of the type on active scene objects (never templates); the array's
        /// element type is the type asked for, so "as Rigidbody[]" works.</summary>
        public static Object[] FindObjectsOfType(Type type) {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.Objects) {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components) {
                    if (c && type.IsInstanceOfType(c)) found.Add(c);
                }
            }
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }

        /// <summary>Clones the original's GameObject hierarchy; returns the clone of what was passed.
        /// The clone sits at the root, where the original is in the world.</summary>
        public static Object Instantiate(Object original) {
            GameObject source = original as GameObject;
            if (ReferenceEquals(source, null)) source = ((Component)original).gameObject;
            return Instantiate(original, source.transform.position, source.transform.rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            GameObject source = original as GameObject;
            if (ReferenceEquals(source, null)) source = ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneObjects(source, null, map);
            clone.name = source.name + "(Clone)";
            if (source.IsTemplate) clone.activeSelfValue = true;
            foreach (KeyValuePair<object, object> pair in map.ToList()) {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Refresh(clone);
            return (Object)map[original];
        }

        static GameObject CloneObjects(GameObject source, Transform parent, Dictionary<object, object> map) {
            GameObject clone = new GameObject(source.name);
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.activeSelfValue = source.activeSelfValue;
            clone.transform.SetParentRaw(parent);
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components) {
                if (c is Transform || !c) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = clone;
                Behaviour b = c as Behaviour;
                if (b != null) ((Behaviour)copy).enabledValue = b.enabledValue;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children.ToList()) {
                CloneObjects(child.gameObject, clone.transform, map);
            }
            return clone;
        }

        /// <summary>Copies the fields declared below the engine's base classes.</summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map) {
            // Every instance field below the engine base classes is copied, private and
            // non-serialized ones included, so the clone carries over runtime state; Unity's
            // Instantiate goes through its serializer, which copies only public or
            // [SerializeField] fields of serializable types and leaves the rest at the values the
            // new component's constructor and initializers give.
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(Component)
                    && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        /// <summary>Objects inside the cloned hierarchy become their clones; lists, arrays,
        /// dictionaries and [Serializable] classes are copied; anything else is shared.</summary>
        static object CopyValue(object value, Dictionary<object, object> map) {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            object copy;
            if (map.TryGetValue(value, out copy)) return copy;
            if (value is Object) return value;
            Type type = value.GetType();
            if (value is Array) {
                Array source = (Array)value;
                Array array = Array.CreateInstance(type.GetElementType(), source.Length);
                map[value] = array;
                for (int i = 0; i < source.Length; i++) array.SetValue(CopyValue(source.GetValue(i), map), i);
                return array;
            }
            if (value is IList && type.IsGenericType) {
                IList list = (IList)Activator.CreateInstance(type);
                map[value] = list;
                foreach (object item in (IList)value) list.Add(CopyValue(item, map));
                return list;
            }
            // Dictionaries are copied entry by entry here, whereas Unity's serializer does not
            // serialize dictionaries, so in Unity the clone keeps only what its field initializer
            // gives.
            if (value is IDictionary && type.IsGenericType) {
                IDictionary dict = (IDictionary)Activator.CreateInstance(type);
                map[value] = dict;
                foreach (DictionaryEntry e in (IDictionary)value) dict[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
                return dict;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false)) {
                copy = RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        f.SetValue(copy, CopyValue(f.GetValue(value), map));
                    }
                }
                return copy;
            }
            // Other classes are shared by reference with the original here; Unity does not
            // serialize a class without [Serializable], so its clone keeps the field initializer's
            // value instead.
            return value;
        }
    }
}
