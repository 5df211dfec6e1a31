/// <summary>
/// What made a match: tiles settling after a refill, or the player scrolling a line.
/// </summary>
public enum MatchSource {
    BoardMovement,
    ScrollTransform
}
