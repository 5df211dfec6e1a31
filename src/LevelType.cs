/// <summary>
/// Kind of level; the chase, where the score is the distance run, is the only one.
/// </summary>
public enum LevelType {
    DistanceSmash
}
