using UnityEngine;

/// <summary>
/// A bar for one tile type that gains a tick of charge each time a block is tapped.
/// </summary>
public class ChargeBar : MonoBehaviour {

    public InactiveBreakyTile breakyType;
    public int charge;

    public void InitialiseTo(InactiveBreakyTile breakyType) {
        this.breakyType = breakyType;
        charge = 0;
    }

    public void DoChargeTick() {
        charge++;
    }
}
