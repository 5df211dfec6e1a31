/*
 * Holds the three upgrades that make up the hero's shield as public serializable fields, each read
 * and replaced through a matching property. Create builds a shield from all three parts in one
 * call.
 */
using System;

/// <summary>
/// The hero's shield, made of three upgrades.
/// </summary>
[Serializable]
public class Shield {
    public ShieldMaterialUpgrade _shieldMaterial;
    public ShieldTypeUpgrade _shieldType;
    public ShieldSizeUpgrade _shieldSize;

    public ShieldMaterialUpgrade ShieldMaterial {
        get { return _shieldMaterial; }
        set { _shieldMaterial = value; }
    }

    public ShieldTypeUpgrade ShieldType {
        get { return _shieldType; }
        set { _shieldType = value; }
    }

    public ShieldSizeUpgrade ShieldSize {
        get { return _shieldSize; }
        set { _shieldSize = value; }
    }

    /// <summary>
    /// Each part is stored exactly as given, with no check, so every part passed should already be
    /// a real upgrade.
    /// </summary>
    public static Shield Create(ShieldMaterialUpgrade material, ShieldTypeUpgrade type, ShieldSizeUpgrade size) {
        Shield shield = new Shield();
        shield._shieldMaterial = material;
        shield._shieldType = type;
        shield._shieldSize = size;
        return shield;
    }
}
