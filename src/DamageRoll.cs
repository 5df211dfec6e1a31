using System;

/// <summary>
/// One rolled hit of a player attack.
/// </summary>
[Serializable]
public class DamageRoll {
}
