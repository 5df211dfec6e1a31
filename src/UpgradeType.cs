/// <summary>
/// Which item an upgrade panel belongs to; Staff is the ring.
/// </summary>
public enum UpgradeType {
    Weapon,
    Armour,
    Staff,
    Shield
}
