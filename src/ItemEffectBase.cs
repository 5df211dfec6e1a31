using System;

/// <summary>
/// Base of the effects an inventory item has when used.
/// </summary>
[Serializable]
public class ItemEffectBase {
}
