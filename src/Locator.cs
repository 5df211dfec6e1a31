using UnityEngine;

/// <summary>
/// Screen-orientation lookups that choose between the portrait and the landscape layouts.
/// </summary>
public static class Locator {
    /// <summary>
    /// True when the screen is taller than it is wide; a square screen counts as landscape.
    /// </summary>
    public static bool Portrait {
        get { return Screen.height > Screen.width; }
    }

    /// <summary>
    /// Where a charge bar settles after it spawns, above the board.
    /// </summary>
    public static Vector3 ChargeBarPosition() {
        return new Vector3(0f, 60f, -8f);
    }
}
