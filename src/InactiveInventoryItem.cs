using System.Collections.Generic;

/// <summary>
/// Template of an inventory item. The first effect decides what kind of item it is.
/// </summary>
public class InactiveInventoryItem : BaseLootItem {
    public List<ItemEffectBase> effects = new List<ItemEffectBase>();
}
