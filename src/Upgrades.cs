/*
 * Defines the level and cost record shared by every item part, plus one subclass per part. Each
 * subclass adds only a static Create that forwards to the protected generic Upgrade.Create, so
 * values are set through that factory rather than through constructors. The separate types keep
 * parts apart: a weapon material cannot go into a shield slot. The public fields hold the values
 * for serialization, while the properties have only getters, though the fields themselves stay
 * writable.
 */
using System;

/// <summary>
/// One level of one part of an item. UpgradeLevel is 1-based and matches the entry's place in its
/// Database list, which is what the saved player record stores. The nugget, shard and crystal
/// costs are paid in wood, stone and experience.
/// </summary>
[Serializable]
public class Upgrade {
    /// <summary>
    /// UpgradePanel compares this level against the building's maximum, and Weapon sums it into
    /// damage, so changing it changes both the upgrade rules and combat.
    /// </summary>
    public int _upgradeLevel;
    /// <summary>
    /// These are raw amounts: UpgradePanel passes each one through the battlefield filter for its
    /// item type before showing it.
    /// </summary>
    public int _goldCost;
    public int _nuggetCost;
    public int _shardCost;
    public int _crystalCost;

    public int UpgradeLevel {
        get { return _upgradeLevel; }
    }

    public int GoldCost {
        get { return _goldCost; }
    }

    public int NuggetCost {
        get { return _nuggetCost; }
    }

    public int ShardCost {
        get { return _shardCost; }
    }

    public int CrystalCost {
        get { return _crystalCost; }
    }

    /// <summary>
    /// The new() constraint lets this one factory build any subclass through its parameterless
    /// constructor. All five values are copied as given, with no range or sign check. For example,
    /// Create&lt;ShieldSizeUpgrade&gt;(2, 100, 0, 5, 0) gives a level 2 shield size costing 100
    /// gold and 5 shards.
    /// </summary>
    protected static T Create<T>(int upgradeLevel, int goldCost, int nuggetCost, int shardCost, int crystalCost) where T : Upgrade, new() {
        T upgrade = new T();
        upgrade._upgradeLevel = upgradeLevel;
        upgrade._goldCost = goldCost;
        upgrade._nuggetCost = nuggetCost;
        upgrade._shardCost = shardCost;
        upgrade._crystalCost = crystalCost;
        return upgrade;
    }
}

[Serializable]
public class WeaponTypeUpgrade : Upgrade {
    /// <summary>
    /// Each Create below is the same one-line forwarder and differs only in the type it builds and
    /// returns.
    /// </summary>
    public static WeaponTypeUpgrade Create(int upgradeLevel, int goldCost, int nuggetCost, int shardCost, int crystalCost) {
        return Create<WeaponTypeUpgrade>(upgradeLevel, goldCost, nuggetCost, shardCost, crystalCost);
    }
}

[Serializable]
public class WeaponMaterialUpgrade : Upgrade {
    public static WeaponMaterialUpgrade Create(int upgradeLevel, int goldCost, int nuggetCost, int shardCost, int crystalCost) {
        return Create<WeaponMaterialUpgrade>(upgradeLevel, goldCost, nuggetCost, shardCost, crystalCost);
    }
}

[Serializable]
public class WeaponSharpnessUpgrade : Upgrade {
    public static WeaponSharpnessUpgrade Create(int upgradeLevel, int goldCost, int nuggetCost, int shardCost, int crystalCost) {
        return Create<WeaponSharpnessUpgrade>(upgradeLevel, goldCost, nuggetCost, shardCost, crystalCost);
    }
}

[Serializable]
public class ArmourTypeUpgrade : Upgrade {
    public static ArmourTypeUpgrade Create(int upgradeLevel, int goldCost, int nuggetCost, int shardCost, int crystalCost) {
        return Create<ArmourTypeUpgrade>(upgradeLevel, goldCost, nuggetCost, shardCost, crystalCost);
    }
}

[Serializable]
public class ArmourMaterialUpgrade : Upgrade {
    public static ArmourMaterialUpgrade Create(int upgradeLevel, int goldCost, int nuggetCost, int shardCost, int crystalCost) {
        return Create<ArmourMaterialUpgrade>(upgradeLevel, goldCost, nuggetCost, shardCost, crystalCost);
    }
}

[Serializable]
public class ArmourHardnessUpgrade : Upgrade {
    public static ArmourHardnessUpgrade Create(int upgradeLevel, int goldCost, int nuggetCost, int shardCost, int crystalCost) {
        return Create<ArmourHardnessUpgrade>(upgradeLevel, goldCost, nuggetCost, shardCost, crystalCost);
    }
}

/// <summary>
/// The staff's gem.
/// </summary>
[Serializable]
public class RingSettingUpgrade : Upgrade {
    public static RingSettingUpgrade Create(int upgradeLevel, int goldCost, int nuggetCost, int shardCost, int crystalCost) {
        return Create<RingSettingUpgrade>(upgradeLevel, goldCost, nuggetCost, shardCost, crystalCost);
    }
}

[Serializable]
public class RingMaterialUpgrade : Upgrade {
    public static RingMaterialUpgrade Create(int upgradeLevel, int goldCost, int nuggetCost, int shardCost, int crystalCost) {
        return Create<RingMaterialUpgrade>(upgradeLevel, goldCost, nuggetCost, shardCost, crystalCost);
    }
}

/// <summary>
/// The staff's quality.
/// </summary>
[Serializable]
public class RingDecorationUpgrade : Upgrade {
    public static RingDecorationUpgrade Create(int upgradeLevel, int goldCost, int nuggetCost, int shardCost, int crystalCost) {
        return Create<RingDecorationUpgrade>(upgradeLevel, goldCost, nuggetCost, shardCost, crystalCost);
    }
}

/// <summary>
/// These three shield parts are the ones Shield.Create takes, there ordered material, type, size.
/// </summary>
[Serializable]
public class ShieldTypeUpgrade : Upgrade {
    public static ShieldTypeUpgrade Create(int upgradeLevel, int goldCost, int nuggetCost, int shardCost, int crystalCost) {
        return Create<ShieldTypeUpgrade>(upgradeLevel, goldCost, nuggetCost, shardCost, crystalCost);
    }
}

[Serializable]
public class ShieldMaterialUpgrade : Upgrade {
    public static ShieldMaterialUpgrade Create(int upgradeLevel, int goldCost, int nuggetCost, int shardCost, int crystalCost) {
        return Create<ShieldMaterialUpgrade>(upgradeLevel, goldCost, nuggetCost, shardCost, crystalCost);
    }
}

[Serializable]
public class ShieldSizeUpgrade : Upgrade {
    public static ShieldSizeUpgrade Create(int upgradeLevel, int goldCost, int nuggetCost, int shardCost, int crystalCost) {
        return Create<ShieldSizeUpgrade>(upgradeLevel, goldCost, nuggetCost, shardCost, crystalCost);
    }
}
