using System;

/// <summary>
/// The hero's weapon, made of three upgrades. Type and material set the damage range, sharpness
/// widens it and gives the critical hit chance.
/// </summary>
[Serializable]
public class Weapon {
    public WeaponMaterialUpgrade _material;
    public WeaponTypeUpgrade _weaponType;
    public WeaponSharpnessUpgrade _sharpness;

    public WeaponMaterialUpgrade Material {
        get { return _material; }
        set { _material = value; }
    }

    public WeaponTypeUpgrade WeaponType {
        get { return _weaponType; }
        set { _weaponType = value; }
    }

    public WeaponSharpnessUpgrade Sharpness {
        get { return _sharpness; }
        set { _sharpness = value; }
    }

    public static Weapon Create(WeaponMaterialUpgrade material, WeaponTypeUpgrade type, WeaponSharpnessUpgrade sharpness) {
        Weapon weapon = new Weapon();
        weapon._material = material;
        weapon._weaponType = type;
        weapon._sharpness = sharpness;
        return weapon;
    }

    /// <summary>
    /// For example, type 2 and material 3 give 5.
    /// </summary>
    public int GetMinDamage() {
        return _weaponType.UpgradeLevel + _material.UpgradeLevel;
    }

    public int GetMaxDamage() {
        return GetMinDamage() + 2 * _sharpness.UpgradeLevel;
    }

    /// <summary>
    /// A percentage: 5 per sharpness level.
    /// </summary>
    public float GetCritChance() {
        return 5f * _sharpness.UpgradeLevel;
    }
}
