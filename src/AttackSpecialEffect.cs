/// <summary>
/// What an attack does besides its damage.
/// </summary>
public enum AttackSpecialEffect {
    None,
    CriticalHit,
    Freeze,
    Poison
}
