using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hero's items during a run.
/// </summary>
public class InventoryController : MonoBehaviour {

    public Rank levelRank;

    /// <summary>
    /// Set by the chase, where no loot is rolled.
    /// </summary>
    public bool suspendRolling;

    /// <summary>
    /// No item is picked up or used during the run, so the hero keeps the items brought into it.
    /// </summary>
    public List<InactiveInventoryItem> GetItemsForSave() {
        return ObjectBroker.Get().ThePlayer.CurrentInventory;
    }
}
