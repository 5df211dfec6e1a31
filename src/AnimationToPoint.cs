/// <summary>
/// The animation a character plays while it makes its way to a point.
/// </summary>
public enum AnimationToPoint {
    Walk
}
