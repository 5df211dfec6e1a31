using System;

/// <summary>
/// One level of a hub building. UpgradeLevel is 1-based; the costs are what reaching this level
/// takes (for level 1, restoring the building), and MaxUpgradeLevel is the highest item upgrade
/// level the building sells at this level. requiredRank is the rank needed to restore it.
/// </summary>
[Serializable]
public class BuildingUpgradeLevel {
    public int _upgradeLevel;
    public int _goldCost;
    public int _stoneCost;
    public int _woodCost;
    public int _maxUpgradeLevel;
    public Rank requiredRank;

    public int UpgradeLevel {
        get { return _upgradeLevel; }
    }

    public int GoldCost {
        get { return _goldCost; }
    }

    public int StoneCost {
        get { return _stoneCost; }
    }

    public int WoodCost {
        get { return _woodCost; }
    }

    public int MaxUpgradeLevel {
        get { return _maxUpgradeLevel; }
    }

    /// <summary>
    /// The costs come in the order the shops list them: gold, stone, wood.
    /// </summary>
    public static BuildingUpgradeLevel Create(int upgradeLevel, int goldCost, int stoneCost, int woodCost, int maxUpgradeLevel, Rank requiredRank) {
        BuildingUpgradeLevel level = new BuildingUpgradeLevel();
        level._upgradeLevel = upgradeLevel;
        level._goldCost = goldCost;
        level._stoneCost = stoneCost;
        level._woodCost = woodCost;
        level._maxUpgradeLevel = maxUpgradeLevel;
        level.requiredRank = requiredRank;
        return level;
    }
}
