using System;

/// <summary>
/// An item the hero carries, made from its template.
/// </summary>
[Serializable]
public class InventoryItem {
    public InactiveInventoryItem _baseItem;
}
