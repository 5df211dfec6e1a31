/// <summary>
/// Which way an attack swipes; Down and None swipe vertically, the others horizontally.
/// </summary>
public enum AttackDirection {
    None,
    Down,
    Left,
    Right
}
