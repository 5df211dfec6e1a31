using UnityEngine;

/// <summary>
/// Passes costs, damage and chances through the battlefield's modifiers. No potion or rank
/// modifier is defined, so every filter returns the value it is given.
/// </summary>
public class BattlefieldFilter : MonoBehaviour {

    public Rank battlefieldRank;

    /// <summary>
    /// Clears the last run's rank; the director sets this run's rank right after.
    /// </summary>
    public void Init() {
        battlefieldRank = null;
    }

    public int ArmourUpgradeCost(int cost) {
        return cost;
    }

    public int BuildingCost(int cost) {
        return cost;
    }

    public int BuildingUpgradeCost(int cost) {
        return cost;
    }

    public int ShieldUpgradeCost(int cost) {
        return cost;
    }

    public int StaffUpgradeCost(int cost) {
        return cost;
    }

    public int WeaponUpgradeCost(int cost) {
        return cost;
    }

    public int WeaponDamage(int damage) {
        return damage;
    }

    public float CriticalStrikeChance(float chance) {
        return chance;
    }

    public float StaffEffectChance(float chance) {
        return chance;
    }

    /// <summary>
    /// The boost each chain match gives, counted in matched items: 5 is one unit of chase progress.
    /// </summary>
    public int ChainBoostTime() {
        return 5;
    }
}
