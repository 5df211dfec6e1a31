using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's data tables (what the inspector held) and the progress stored on them: completed
/// objectives, owned perks and completed ranks. When it wakes with empty lists it fills them from
/// DatabaseContent, then restores that progress from SerialisationHelper.
/// </summary>
public class Database : MonoBehaviour {

    public List<WeaponTypeUpgrade> WeaponTypeUpgrades = new List<WeaponTypeUpgrade>();
    public List<WeaponMaterialUpgrade> WeaponMaterialUpgrades = new List<WeaponMaterialUpgrade>();
    public List<WeaponSharpnessUpgrade> WeaponSharpnessUpgrades = new List<WeaponSharpnessUpgrade>();
    public List<ArmourTypeUpgrade> ArmourTypeUpgrades = new List<ArmourTypeUpgrade>();
    public List<ArmourMaterialUpgrade> ArmourMaterialUpgrades = new List<ArmourMaterialUpgrade>();
    public List<ArmourHardnessUpgrade> ArmourHardnessUpgrades = new List<ArmourHardnessUpgrade>();
    public List<RingSettingUpgrade> RingSettingUpgrades = new List<RingSettingUpgrade>();
    public List<RingMaterialUpgrade> RingMaterialUpgrades = new List<RingMaterialUpgrade>();
    public List<RingDecorationUpgrade> RingDecorationUpgrades = new List<RingDecorationUpgrade>();
    public List<ShieldTypeUpgrade> ShieldTypeUpgrades = new List<ShieldTypeUpgrade>();
    public List<ShieldMaterialUpgrade> ShieldMaterialUpgrades = new List<ShieldMaterialUpgrade>();
    public List<ShieldSizeUpgrade> ShieldSizeUpgrades = new List<ShieldSizeUpgrade>();

    /// <summary>
    /// Building tables, entry n - 1 being level n.
    /// </summary>
    public List<BuildingUpgradeLevel> _blacksmithUpgradeLevels = new List<BuildingUpgradeLevel>();
    public List<BuildingUpgradeLevel> _armourerUpgradeLevels = new List<BuildingUpgradeLevel>();
    public List<BuildingUpgradeLevel> _jewelerUpgradeLevels = new List<BuildingUpgradeLevel>();
    public List<BuildingUpgradeLevel> _shieldmakerUpgradeLevels = new List<BuildingUpgradeLevel>();
    public List<BuildingUpgradeLevel> _trainerUpgradeLevels = new List<BuildingUpgradeLevel>();

    /// <summary>
    /// Ordered by RankIndex, so AllRanks[i] has RankIndex i + 1.
    /// </summary>
    public List<Rank> AllRanks = new List<Rank>();
    public List<Objective> AllObjectives = new List<Objective>();
    public List<Perk> AllPerks = new List<Perk>();
    public List<Potion> AllPotions = new List<Potion>();
    public List<InactiveRoomMob> _allRoomMobs = new List<InactiveRoomMob>();
    public List<ProTip> ProTips = new List<ProTip>();

    /// <summary>
    /// Nine tiles in TileGenerator's slot order: Sword, Ring, Key, Item, Boots, Stone, Wood, Wild,
    /// Null.
    /// </summary>
    public List<InactiveBreakyTile> AllBreakyTiles = new List<InactiveBreakyTile>();

    void Awake() {
        if (AllRanks.Count == 0) {
            DatabaseContent.FillInto(this);
        }
        LoadProgress();
    }

    /// <summary>
    /// Rank 1 is always attained, and each later rank once the one before it is complete.
    /// </summary>
    private void LoadProgress() {
        foreach (Objective objective in AllObjectives) {
            objective._isComplete = SerialisationHelper.IsObjectiveComplete(objective.ObjectiveName);
        }
        foreach (Perk perk in AllPerks) {
            perk.Aquired = SerialisationHelper.IsPerkOwned(perk.PerkName);
        }
        foreach (Rank rank in AllRanks) {
            rank._attained = rank.RankIndex == 1 || SerialisationHelper.IsRankComplete(rank.RankIndex - 1);
        }
    }

    /// <summary>
    /// Upgrades are matched by kind and level, so one held from an earlier scene's Database works
    /// too. Null when the current one is the last of its table.
    /// </summary>
    public Upgrade GetNextUpgrade(Upgrade current) {
        if (current is WeaponTypeUpgrade) return Next(WeaponTypeUpgrades, current);
        if (current is WeaponMaterialUpgrade) return Next(WeaponMaterialUpgrades, current);
        if (current is WeaponSharpnessUpgrade) return Next(WeaponSharpnessUpgrades, current);
        if (current is ArmourTypeUpgrade) return Next(ArmourTypeUpgrades, current);
        if (current is ArmourMaterialUpgrade) return Next(ArmourMaterialUpgrades, current);
        if (current is ArmourHardnessUpgrade) return Next(ArmourHardnessUpgrades, current);
        if (current is RingSettingUpgrade) return Next(RingSettingUpgrades, current);
        if (current is RingMaterialUpgrade) return Next(RingMaterialUpgrades, current);
        if (current is RingDecorationUpgrade) return Next(RingDecorationUpgrades, current);
        if (current is ShieldTypeUpgrade) return Next(ShieldTypeUpgrades, current);
        if (current is ShieldMaterialUpgrade) return Next(ShieldMaterialUpgrades, current);
        if (current is ShieldSizeUpgrade) return Next(ShieldSizeUpgrades, current);
        return null;
    }

    private static Upgrade Next<T>(List<T> table, Upgrade current) where T : Upgrade {
        return table.Find(u => u.UpgradeLevel == current.UpgradeLevel + 1);
    }

    public Potion GetPotion(string name) {
        return AllPotions.Find(p => p.PotionName == name);
    }

    public ProTip GetProTip() {
        return ProTips[Random.Range(0, ProTips.Count)];
    }

    public Rank GetHighestAvailableRank() {
        return AllRanks.FindLast(r => r.Attained);
    }

    /// <summary>
    /// The attained rank just below the highest; rank 1 when only rank 1 is attained.
    /// </summary>
    public Rank GetSecondHighestAvailableRank() {
        int highest = AllRanks.FindLastIndex(r => r.Attained);
        return AllRanks[Mathf.Max(0, highest - 1)];
    }

    /// <summary>
    /// Objectives, perks and ranks are matched by name or index, since the caller may hold one from
    /// an earlier scene's Database.
    /// </summary>
    public void SetObjectiveComplete(Objective objective) {
        objective._isComplete = true;
        SerialisationHelper.SetObjectiveComplete(objective.ObjectiveName);
        LoadProgress();
    }

    public void SetPerkOwned(Perk perk) {
        perk.Aquired = true;
        SerialisationHelper.SetPerkOwned(perk.PerkName);
        LoadProgress();
    }

    public void SetRankComplete(Rank rank) {
        SerialisationHelper.SetRankComplete(rank.RankIndex);
        LoadProgress();
    }
}
