/*
 * Checks the perk trainer, the alchemist's potion slots and the filter that applies potions and
 * perks to game values, through the same scripted host as the shop tests. SaveHero writes a fixed
 * hero with every part at level 1 and 3000 stone and wood, so only gold and experience vary. RowY
 * reads a perk row's vertical position from the output of the last "show", which lets the tests
 * check sorting and scrolling by position. Trainer levels, owned perks, potions and rank progress
 * are seeded through SerialisationHelper before Play opens the building.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TrainerAlchemistTests : HostScene
{
    static void SaveHero(int gold, int exp)
    {
        SerialisationHelper.SavePlayer("Version=1;WeaponType=1;WeaponMaterial=1;WeaponSharpness=1;ArmourType=1;ArmourMaterial=1;ArmourHardness=1;"
            + "RingDecoration=1;RingMaterial=1;RingSetting=1;ShieldMaterial=1;ShieldType=1;ShieldSize=1;Gold=" + gold + ";Stone=3000;Wood=3000;Exp=" + exp + ";FindChance=0;");
    }

    /// <summary>
    /// Where the last show put the row of the named perk, or null when the row is hidden.
    /// </summary>
    static int? RowY(string screen, string perkName)
    {
        // Finds the newest line with the perk's name and the newest "scene " line, where the last
        // show's output begins.
        string[] lines = screen.Split('\n');
        int at = Array.FindLastIndex(lines, l => l.Contains("PerkName: \"" + perkName + "\""));
        int show = Array.FindLastIndex(lines, l => l.StartsWith("scene "));
        // A name found only before the last scene line belongs to an earlier show, so the row is
        // treated as hidden. A name never found gives -1, which also counts as hidden.
        if (at < show) {
            return null;
        }
        // Reads the number after the last comma on the line just above the name. For example, a
        // line ending ",260" gives 260.
        return int.Parse(lines[at - 1].Substring(lines[at - 1].LastIndexOf(',') + 1));
    }

    [Fact]
    public void TrainerTrainsTheSelectedPerkResortsTheListAndUpgradesTheBuilding()
    {
        SerialisationHelper.SetBuildingLevel("Trainer", 1);
        SaveHero(20000, 1000);

        string screen = Play("tap Trainer", "wait 3", "show");
        Assert.Contains("TrainerName: \"Trainer Lv.1\"", screen);
        // At Trainer level 1 there are two rows, Haggler at 260 above Thrifty at 180. Strong Arm
        // is not listed.
        Assert.Equal(new int?[] { 260, 180 }, new[] { RowY(screen, "Haggler"), RowY(screen, "Thrifty") });
        Assert.DoesNotContain("Strong Arm", screen);

        screen = Play("tap Haggler", "tap Train", "show");
        Assert.Contains("played: PerkSelect, PerkTrain", screen);
        // Once Haggler is trained, the two rows swap places, because trained perks sort after
        // untrained ones.
        Assert.Equal(new int?[] { 180, 260 }, new[] { RowY(screen, "Haggler"), RowY(screen, "Thrifty") });
        Assert.True(SerialisationHelper.IsPerkOwned("Haggler"));
        // Training Haggler took the hero from 20000 gold and 1000 experience down to 19900 and
        // 900.
        Assert.Contains("Gold=19900;", SerialisationHelper.GetSavedPlayer());
        Assert.Contains("Exp=900;", SerialisationHelper.GetSavedPlayer());

        // Thrifty takes 10% off the next level's 1500 gold.
        Assert.Contains("Gold: \"1350\"", Play("tap Thrifty", "tap Train", "tap UpgradeTrainer", "show"));
        screen = Play("tap Confirm", "show");
        Assert.Contains("TrainerName: \"Trainer Lv.2\"", screen);
        // At level 2, Strong Arm appears at the top row.
        Assert.Equal(260, RowY(screen, "Strong Arm"));
        Assert.Contains("played: BuildingUpgrade", screen);
        Assert.Equal(2, SerialisationHelper.GetBuildingLevel("Trainer"));
    }

    [Fact]
    public void TrainStaysOffForAnUnaffordableOrTrainedPerk()
    {
        SerialisationHelper.SetBuildingLevel("Trainer", 1);
        SerialisationHelper.SetPerkOwned("Haggler");
        SaveHero(1000, 150);

        string screen = Play("tap Trainer", "wait 3", "tap Thrifty", "tap Train", "tap Haggler", "tap Train", "show");

        // The newline right after the second PerkSelect shows that no PerkTrain was played for
        // either tap on Train.
        Assert.Contains("played: DoorOpen, PerkSelect, PerkSelect\n", screen);
        Assert.False(SerialisationHelper.IsPerkOwned("Thrifty"));
    }

    [Fact]
    public void TopLevelTrainerListsEveryPerkAndTheListScrollsWithinItsBounds()
    {
        SerialisationHelper.SetBuildingLevel("Trainer", 3);
        SaveHero(20000, 1000);

        string screen = Play("tap Trainer", "wait 3", "tap UpgradeTrainer", "tap Confirm", "tap Back", "tap Trainer", "wait 1", "show");
        Assert.Contains("UpgradeTrainer: \"Max Lvl!\"", screen);
        // At level 3, three rows are visible, at 260, 180 and 100. The fourth perk, Keen Eye, is
        // below view and returns null.
        Assert.Equal(new int?[] { 260, 180, 100, null }, new[] { RowY(screen, "Haggler"), RowY(screen, "Thrifty"), RowY(screen, "Strong Arm"), RowY(screen, "Keen Eye") });

        screen = Play("wheel Haggler down", "show");
        Assert.Contains("played: ListRatchet\n", screen);
        // One wheel step moves the list one row and plays one ListRatchet. Haggler scrolls out of
        // view and Keen Eye comes into the bottom row.
        Assert.Equal(new int?[] { null, 260, 100 }, new[] { RowY(screen, "Haggler"), RowY(screen, "Thrifty"), RowY(screen, "Keen Eye") });

        screen = Play("drag Thrifty 0 1000", "wait 1", "show");
        Assert.Contains("played: ListRatchet, ListRatchet\n", screen);
        // A 1000-unit drag moves only two more rows and stops with Second Wind in the bottom row,
        // so the list is clamped at its end.
        Assert.Equal(new int?[] { 260, 100 }, new[] { RowY(screen, "Keen Eye"), RowY(screen, "Second Wind") });

        screen = Play("wheel Second Wind down", "show");
        // A wheel step at the end plays no sound and moves nothing.
        Assert.Contains("played: \n", screen);
        Assert.Equal(100, RowY(screen, "Second Wind"));

        // Dragging the other way clamps back at the top, with Haggler at 260 again.
        Assert.Equal(260, RowY(Play("drag Keen Eye 0 -1000", "wait 1", "show"), "Haggler"));
    }

    [Fact]
    public void PerksSortUnacquiredFirstThenByExperienceCost()
    {
        NewTrainerGui trainer = new GameObject("Trainer").AddComponent<NewTrainerGui>();
        var rows = new List<ScrollingListItem>();
        foreach (string name in new[] { "Dear", "Trained", "Cheap", "TrainedCheap" }) {
            PerkHeader row = new GameObject(name).AddComponent<PerkHeader>();
            // Names containing "Cheap" get 100 in the fourth argument and the rest get 300. The
            // expected order shows this value is what CustomCompare sorts by within each group.
            row.UnderlyingPerk = Perk.Create(name, "", 0, name.Contains("Cheap") ? 100 : 300, 1, PotionEffect.BuildingCost, 0);
            row.UnderlyingPerk.Aquired = name.StartsWith("Trained");
            rows.Add(row);
        }

        rows.Sort(trainer.CustomCompare);

        // Unacquired perks come first, cheapest first, followed by the acquired ones in the same
        // cost order.
        Assert.Equal(new[] { "Cheap", "Dear", "TrainedCheap", "Trained" }, rows.Select(r => r.name));
    }

    [Fact]
    public void AlchemistTogglesAnUnlockedPotionWhoseEffectShowsInTheRestoreCost()
    {
        SerialisationHelper.SetBuildingLevel("Puzzled", 1);
        // With rank 1 complete, slot 2 shows a potion icon, while slot 3 is still locked behind
        // rank 3.
        SerialisationHelper.SetRankComplete(1);

        // A locked slot tapped after an unlocked one leaves nothing to activate.
        string screen = Play("tap Puzzled", "wait 3", "tap Slot1", "tap Slot3", "tap Activate", "show");
        Assert.DoesNotContain("PotionActivate", screen);
        // Tapping the locked Slot3 after Slot1 replaces the selection, so Activate has no unlocked
        // potion to use.
        Assert.False(SerialisationHelper.IsPotionActive("Potion of Thrift"));
        Assert.Contains("Slot2Icon [Potion2]", screen);
        Assert.Contains("Slot3Icon [Rank3]", screen);
        Assert.Contains("Slot3Label: \"Locked\"", screen);
        Assert.Contains("PotionName: \"Locked\"", screen);

        screen = Play("tap Slot1", "tap Activate", "show");
        Assert.Contains("PotionName: \"Potion of Thrift\"", screen);
        Assert.Contains("PotionPositive: \"Restoring buildings costs 20%\\nless\"", screen);
        Assert.Contains("Slot1 [GenericSquareButtonDownGlow]", screen);
        Assert.Contains("Activate: \"Deactivate\"", screen);
        Assert.Contains("played: GenericUiClick, PotionActivate\n", screen);
        Assert.True(SerialisationHelper.IsPotionActive("Potion of Thrift"));

        // Potion of Thrift takes 20% off the Blacksmith's 200-gold restore, giving 160.
        Assert.Contains("Gold: \"160\"", Play("tap Back", "tap Blacksmith", "wait 3", "show"));

        screen = Play("tap Back", "tap Puzzled", "wait 3", "tap Slot1", "tap Activate", "tap Back", "tap Blacksmith", "wait 3", "show");
        Assert.Contains("PotionDeactivate", screen);
        // Deactivating the potion returns the restore cost to 200.
        Assert.Contains("Gold: \"200\"", screen);
        Assert.False(SerialisationHelper.IsPotionActive("Potion of Thrift"));
    }

    [Fact]
    public void FilterChangesAValueByTheActivePotionsAndAcquiredPerksOnThatValue()
    {
        Play("show");
        BattlefieldFilter filter = ObjectBroker.Get().BattlefieldFilter;
        Database database = ObjectBroker.Get().Database;
        // With nothing active, each value passes through unchanged. ChainBoostTime takes no
        // argument and returns 5.
        Assert.Equal(new[] { 10, 1500, 5 }, new[] { filter.WeaponDamage(10), filter.BuildingUpgradeCost(1500), filter.ChainBoostTime() });
        Assert.Equal(25f, filter.CriticalStrikeChance(25f));

        SerialisationHelper.SetPotionActive(database.GetPotion("Potion of Might"), true);
        // Potion of Might raises WeaponDamage from 10 to 12, drops the critical chance from 25 to
        // 20, and leaves the building upgrade cost at 1500.
        Assert.Equal(new[] { 12, 1500 }, new[] { filter.WeaponDamage(10), filter.BuildingUpgradeCost(1500) });
        Assert.Equal(20f, filter.CriticalStrikeChance(25f));

        database.SetPerkOwned(database.AllPerks.Find(p => p.PerkName == "Keen Eye"));
        // Owning Keen Eye adds 2.5 on top of the potion, giving 22.5.
        Assert.Equal(22.5f, filter.CriticalStrikeChance(25f));

        SerialisationHelper.SetPotionActive(database.GetPotion("Potion of Might"), false);
        // With the potion off and Keen Eye still owned, the chance is 25 + 2.5 = 27.5, and damage
        // is back to 10.
        Assert.Equal(27.5f, filter.CriticalStrikeChance(25f));
        Assert.Equal(10, filter.WeaponDamage(10));
    }
}
