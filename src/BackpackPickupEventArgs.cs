using System;
using UnityEngine;

/// <summary>
/// A backpack picked up: how many items it held and where it was.
/// </summary>
public class BackpackPickupEventArgs : EventArgs {
    public int Amount;
    public Vector3 Location;

    public BackpackPickupEventArgs(int amount, Vector3 location) {
        Amount = amount;
        Location = location;
    }
}
