using System;

/// <summary>
/// Eating: gives the hero more time.
/// </summary>
[Serializable]
public class FoodEffect : ItemEffectBase {
    public int EnergyBoost;
}
