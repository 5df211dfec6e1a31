/// <summary>
/// The kind of weapon a damaging item strikes with.
/// </summary>
public enum AttackType {
    Axe
}
