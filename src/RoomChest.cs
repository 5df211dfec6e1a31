/// <summary>
/// A chest placed in a room.
/// </summary>
public class RoomChest : RoomComponent {
}
