/*
 * Holds the hero's armour as three serializable upgrade fields, one each for material, type and
 * hardness, each exposed through a property that reads and writes its field directly with no
 * checks; Create fills all three at once.
 */
using System;

/// <summary>
/// The hero's armour, made of three upgrades.
/// </summary>
[Serializable]
public class Armour {
    public ArmourMaterialUpgrade _armourMaterial;
    public ArmourTypeUpgrade _armourType;
    public ArmourHardnessUpgrade _armourHardness;

    public ArmourMaterialUpgrade ArmourMaterial {
        get { return _armourMaterial; }
        set { _armourMaterial = value; }
    }

    public ArmourTypeUpgrade ArmourType {
        get { return _armourType; }
        set { _armourType = value; }
    }

    public ArmourHardnessUpgrade ArmourHardness {
        get { return _armourHardness; }
        set { _armourHardness = value; }
    }

    /// <summary>
    /// Builds the armour in one call from the three upgrades given, stored as passed; any of them
    /// may be null.
    /// </summary>
    public static Armour Create(ArmourMaterialUpgrade material, ArmourTypeUpgrade type, ArmourHardnessUpgrade hardness) {
        Armour armour = new Armour();
        armour._armourMaterial = material;
        armour._armourType = type;
        armour._armourHardness = hardness;
        return armour;
    }
}
