// Stand-in for UnityEngine.Camera: an orthographic camera looking along +z; the view is
// 2 * orthographicSize world units high and centred on the camera.
using System.Linq;

namespace UnityEngine {
    public class Camera : Behaviour {
        public float orthographicSize = 5f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main {
            get {
                return Engine.Objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
                    .SelectMany(g => g.components.OfType<Camera>()).FirstOrDefault(c => c && c.enabled);
            }
        }

        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        /// <summary>Screen pixels (origin bottom left) to world; z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) {
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - Screen.width * 0.5f) * UnitsPerPixel,
                               p.y + (position.y - Screen.height * 0.5f) * UnitsPerPixel,
                               p.z + position.z);
        }

        /// <summary>A ray along +z from the camera's plane through the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position) {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), Vector3.forward);
        }

        /// <summary>Host: world to screen pixels; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) {
            Vector3 p = transform.position;
            return new Vector3((position.x - p.x) / UnitsPerPixel + Screen.width * 0.5f,
                               (position.y - p.y) / UnitsPerPixel + Screen.height * 0.5f,
                               position.z - p.z);
        }
    }
}
