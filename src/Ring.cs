using System;

/// <summary>
/// The hero's staff, made of three upgrades. Material and gem set the damage range, quality widens
/// it, and the gem gives the chance of a freezing or poisoning hit.
/// </summary>
[Serializable]
public class Ring {
    public RingMaterialUpgrade _ringMaterial;
    public RingSettingUpgrade _ringSetting;
    public RingDecorationUpgrade _ringDecoration;

    public RingMaterialUpgrade RingMaterial {
        get { return _ringMaterial; }
        set { _ringMaterial = value; }
    }

    public RingSettingUpgrade RingSetting {
        get { return _ringSetting; }
        set { _ringSetting = value; }
    }

    public RingDecorationUpgrade RingDecoration {
        get { return _ringDecoration; }
        set { _ringDecoration = value; }
    }

    public static Ring Create(RingMaterialUpgrade material, RingSettingUpgrade setting, RingDecorationUpgrade decoration) {
        Ring ring = new Ring();
        ring._ringMaterial = material;
        ring._ringSetting = setting;
        ring._ringDecoration = decoration;
        return ring;
    }

    public int GetMinDamage() {
        return _ringMaterial.UpgradeLevel + _ringSetting.UpgradeLevel;
    }

    public int GetMaxDamage() {
        return GetMinDamage() + 2 * _ringDecoration.UpgradeLevel;
    }

    /// <summary>
    /// A percentage: 5 per gem level.
    /// </summary>
    public float GetSkillEffectBonus() {
        return 5f * _ringSetting.UpgradeLevel;
    }
}
