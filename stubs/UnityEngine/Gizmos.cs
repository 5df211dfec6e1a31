// Stand-in for UnityEngine.Gizmos: editor drawing; there is no editor here, so nothing is drawn.
namespace UnityEngine {
    public static class Gizmos {
        public static void DrawSphere(Vector3 center, float radius) {
        }
    }
}
