/*
 * Tests the Player record, its parsing and the upgrade cost check on a minimal scene. The
 * constructor hands Load a build step that creates the Database, ObjectBroker, BattlefieldFilter
 * and Player objects and stores the two it needs. The hero is used right after Load, so the build
 * has run by then, and Init prepares it before each test.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayerTests : GameScene
{
    Database database;
    Player hero;

    public PlayerTests()
    {
        // Only these objects are built, so each test runs without a host session.
        Load(() => {
            database = new GameObject("Database", typeof(Database)).GetComponent<Database>();
            new GameObject("ObjectBroker", typeof(ObjectBroker));
            new GameObject("BattlefieldFilter", typeof(BattlefieldFilter));
            hero = new GameObject("Hero", typeof(Player)).GetComponent<Player>();
        });
        hero.Init();
    }

    [Fact]
    public void RecordRoundTripsThroughDeserialize()
    {
        // Upgrade lists are zero-based while UpgradeLevel is one higher: index 0 gives level 1, 1
        // gives 2 and 2 gives 3, which is how the expected array is made.
        hero._weapon = Weapon.Create(database.WeaponMaterialUpgrades[1], database.WeaponTypeUpgrades[2], database.WeaponSharpnessUpgrades[0]);
        hero._armour = Armour.Create(database.ArmourMaterialUpgrades[0], database.ArmourTypeUpgrades[1], database.ArmourHardnessUpgrades[2]);
        hero._ring = Ring.Create(database.RingMaterialUpgrades[2], database.RingSettingUpgrades[0], database.RingDecorationUpgrades[1]);
        hero._shield = Shield.Create(database.ShieldMaterialUpgrades[1], database.ShieldTypeUpgrades[0], database.ShieldSizeUpgrades[2]);
        hero._gold = 1234;
        hero._currentWood = 56;
        hero._currentStone = 78;
        hero._experience = 910;
        hero._findChance = 17.5f;

        // Deserialize is given the hero as its second argument and must return a separate Player
        // holding the record's values.
        Player loaded = Player.Deserialize(hero.Serialize(), hero);

        Assert.NotSame(hero, loaded);
        Assert.Equal(
            new[] { 2, 3, 1, 1, 2, 3, 3, 1, 2, 2, 1, 3 },
            new[] {
                loaded.Weapon.Material.UpgradeLevel, loaded.Weapon.WeaponType.UpgradeLevel, loaded.Weapon.Sharpness.UpgradeLevel,
                loaded.Armour.ArmourMaterial.UpgradeLevel, loaded.Armour.ArmourType.UpgradeLevel, loaded.Armour.ArmourHardness.UpgradeLevel,
                loaded.Ring.RingMaterial.UpgradeLevel, loaded.Ring.RingSetting.UpgradeLevel, loaded.Ring.RingDecoration.UpgradeLevel,
                loaded.Shield.ShieldMaterial.UpgradeLevel, loaded.Shield.ShieldType.UpgradeLevel, loaded.Shield.ShieldSize.UpgradeLevel });
        Assert.Equal(1234, loaded.Gold);
        Assert.Equal(56, loaded.CurrentWood);
        Assert.Equal(78, loaded.CurrentStone);
        Assert.Equal(910, loaded.Experience);
        Assert.Equal(17.5f, loaded.FindChance);
    }

    [Fact]
    public void RecordWithoutAKeyDoesNotLoad()
    {
        // The hero's gold is 0 after Init, so the record holds "Gold=0;" and removing it drops
        // that key entirely.
        string record = hero.Serialize().Replace("Gold=0;", "");
        Assert.Throws<KeyNotFoundException>(() => Player.Deserialize(record, hero));
    }

    /// <summary>
    /// Gold, wood, stone and experience must each reach the upgrade's gold, nugget, shard and
    /// crystal cost.
    /// </summary>
    [Fact]
    public void UpgradeIsAffordableOnlyWithEveryCostCovered()
    {
        Upgrade upgrade = database.WeaponMaterialUpgrades[2];
        // Requires every cost to be nonzero, so each comparison below is tested on a real amount.
        Assert.True(upgrade.NuggetCost > 0 && upgrade.ShardCost > 0 && upgrade.CrystalCost > 0);

        // Each resource exactly equal to its cost is enough.
        hero._gold = upgrade._goldCost;
        hero._currentWood = upgrade.NuggetCost;
        hero._currentStone = upgrade.ShardCost;
        hero._experience = upgrade.CrystalCost;
        Assert.True(hero.CanAffordUpgrade(upgrade));

        // One short in any single resource blocks the upgrade; each is restored before the next is
        // tried.
        hero._gold--;
        Assert.False(hero.CanAffordUpgrade(upgrade));
        hero._gold++;
        hero._currentWood--;
        Assert.False(hero.CanAffordUpgrade(upgrade));
        hero._currentWood++;
        hero._currentStone--;
        Assert.False(hero.CanAffordUpgrade(upgrade));
        hero._currentStone++;
        hero._experience--;
        Assert.False(hero.CanAffordUpgrade(upgrade));
        // A null upgrade is never affordable.
        Assert.False(hero.CanAffordUpgrade(null));
    }
}
