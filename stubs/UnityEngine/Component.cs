// Stand-in for UnityEngine.Component: something attached to a GameObject, with the GameObject's
// look-ups and the Unity 3/4 shortcuts.
namespace UnityEngine {
    public class Component : Object {
        /// <summary>
        /// Still readable after the component is destroyed in this stub, unlike Unity, which
        /// throws.
        /// </summary>
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public Component GetComponent(System.Type type) {
            return gameObject.GetComponent(type);
        }

        public T GetComponent<T>() where T : Component {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>() where T : Component {
            return gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>() where T : Component {
            return gameObject.GetComponentInChildren<T>();
        }

        public Collider collider { get { return gameObject.collider; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public Camera camera { get { return gameObject.camera; } }

        public void SendMessage(string methodName) {
            gameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value) {
            gameObject.SendMessage(methodName, value);
        }
    }
}
