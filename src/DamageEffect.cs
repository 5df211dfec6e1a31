using System;

/// <summary>
/// Striking with an item.
/// </summary>
[Serializable]
public class DamageEffect : ItemEffectBase {
    public AttackType AttackType;
}
