/// <summary>
/// A value the BattlefieldFilter changes, one per filter method; potions and perks name the values
/// they act on.
/// </summary>
public enum PotionEffect {
    ArmourUpgradeCost,
    BuildingCost,
    BuildingUpgradeCost,
    ShieldUpgradeCost,
    StaffUpgradeCost,
    WeaponUpgradeCost,
    WeaponDamage,
    CriticalStrikeChance,
    StaffEffectChance,
    ChainBoostTime
}
