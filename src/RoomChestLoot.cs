/// <summary>
/// Loot found in a room's chest.
/// </summary>
public class RoomChestLoot : BaseLootItem {
}
