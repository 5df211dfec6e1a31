// Stand-in for UnityEngine.Screen: the screen size, portrait 480x800 unless the host sets another.

namespace UnityEngine {
    public static class Screen {
        public static int width = 480;
        public static int height = 800;
    }
}
