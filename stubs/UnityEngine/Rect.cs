// Stand-in for UnityEngine.Rect: a screen rectangle (the game only builds them for GUILayout areas).

namespace UnityEngine {
    public struct Rect {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}
