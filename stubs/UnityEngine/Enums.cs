// Stand-in for Unity's enums KeyCode, Space and RuntimePlatform (Unity's numbering, the values the game uses).

namespace UnityEngine {
    public enum KeyCode {
        Escape = 27
    }

    public enum Space {
        World = 0
    }

    /// <summary>LinuxPlayer is what Application.platform reports here.</summary>
    public enum RuntimePlatform {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }
}
