/// <summary>
/// The kinds of breaky tile. Wild matches any type; Null is a hole that never matches.
/// </summary>
public enum BlockType {
    Sword,
    Ring,
    Key,
    Item,
    Boots,
    Stone,
    Wood,
    Wild,
    Null
}
