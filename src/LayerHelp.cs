/// <summary>
/// Z depths for things placed in code; smaller z is nearer the camera.
/// </summary>
public static class LayerHelp {
    /// <summary>
    /// Rooms of the chase, level with the board.
    /// </summary>
    public static float RoomLayer = 0f;

    /// <summary>
    /// Match hints and their particles, just in front of the tiles.
    /// </summary>
    public static float SlideHintLayer = -2f;

    /// <summary>
    /// The area targetter's markers, in front of the slide hints.
    /// </summary>
    public static float TargetterLayer = -3f;

    /// <summary>
    /// In front of building menus at z -5 and behind the settings menu at z -70.
    /// </summary>
    public static float UpgradeConfirmationLayer = -20f;
}
