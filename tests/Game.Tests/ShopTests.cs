/*
 * Checks the hub's restore menu and the four item shops by driving the host with scripted taps and
 * waits, then reading the text that "show" returns. Each test first writes a hero record through
 * SaveHero, and sometimes building levels, so that it starts from known resources. It then checks
 * three things: the rendered screen, the saved player string, and values read back through Player,
 * SerialisationHelper and SocialiteSteam. Later Play calls in a test carry on from the screen the
 * earlier ones left, so the order of the steps matters.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The hub's restore menu and the four item shops, driven through the host.
/// </summary>
public class ShopTests : HostScene
{
    /// <summary>
    /// The twelve item-part keys. SaveHero writes each of them, so every saved record is complete
    /// even when a test raises only a few parts.
    /// </summary>
    static readonly string[] Parts = {
        Player.sWeaponType, Player.sWeaponMaterial, Player.sWeaponSharpness, Player.sArmourType,
        Player.sArmourMaterial, Player.sArmourHardness, Player.sRingDecoration, Player.sRingMaterial,
        Player.sRingSetting, Player.sShieldType, Player.sShieldMaterial, Player.sShieldSize };

    /// <summary>
    /// Saves a hero whose item parts are level 1 unless raised ("WeaponType=4").
    /// </summary>
    static void SaveHero(int gold, int wood, int stone, int exp, params string[] raised)
    {
        // Every part starts at "1". Entries in raised overwrite these defaults rather than adding
        // duplicate keys.
        var record = Parts.ToDictionary(p => p, p => "1");
        foreach (string part in raised) {
            // Splits "Key=Value" on '='. For example, "WeaponType=4" sets WeaponType to "4". An
            // entry with no '=' throws here, because index 1 does not exist.
            record[part.Split('=')[0]] = part.Split('=')[1];
        }
        record[Player.sGold] = gold.ToString();
        record[Player.sWood] = wood.ToString();
        record[Player.sStone] = stone.ToString();
        record[Player.sExp] = exp.ToString();
        record[Player.sFindChance] = "0";
        // Joins the pairs as "key=value;" with a trailing semicolon on each. That is why
        // assertions such as Contains("Gold=300;") can match a single field.
        SerialisationHelper.SavePlayer(string.Concat(record.Select(kv => kv.Key + "=" + kv.Value + ";")));
    }

    [Fact]
    public void RestoringABuildingPaysAndAtTheFadesApexOpensItsShop()
    {
        // Achievements are cleared before the run, so "Spot of DIY" at the end can only come from
        // this restore.
        SocialiteSteam.ResetAchievements();
        SaveHero(500, 300, 0, 0);

        // The hero has 500 gold and 300 wood. The Blacksmith restore shows a cost of 200 gold and
        // 100 wood, and the Novice rank is drawn green.
        string screen = Play("tap Blacksmith", "wait 3", "show");
        Assert.Contains("RequiredRank: \"Novice\" colour 0,1,0", screen);
        Assert.Contains("Gold: \"200\"", screen);
        Assert.Contains("Wood: \"100\"", screen);

        // A second tap before the fade covers the screen pays nothing.
        screen = Play("tap Restore", "tap Restore", "show");
        // The fade is still running and the shop has not opened yet.
        Assert.Contains("Fade [Fade]", screen);
        Assert.DoesNotContain("BlacksmithBuilding", screen);
        // 300 is 500 minus 200. The first tap paid once, and the tap made during the fade paid
        // nothing.
        Assert.Equal(300, Player.Get().Gold);

        screen = Play("wait 1", "tap Blacksmith", "wait 1", "show");
        Assert.Contains("BlacksmithBuilding [Blacksmith]", screen);
        Assert.Contains("BuildingName: \"Blacksmith Lv.1\"", screen);
        Assert.Equal(1, SerialisationHelper.GetBuildingLevel("Blacksmith"));
        // The payment is already in the saved string, not only in the live Player.
        Assert.Contains("Gold=300;", SerialisationHelper.GetSavedPlayer());
        Assert.True(SocialiteSteam.isAchievementDone("Spot of DIY"));
    }

    /// <summary>
    /// With 5000 of everything, the only thing blocking the Armourer is the Wayfarer rank, which is
    /// drawn red. The greyed Restore button cannot be touched at all.
    /// </summary>
    [Fact]
    public void RestoreIsGreyedShortOfAResourceOrOfTheRank()
    {
        SaveHero(5000, 5000, 5000, 0);
        string screen = Play("tap Armourer", "wait 3", "tap Restore", "show");
        Assert.Contains("RequiredRank: \"Wayfarer\" colour 1,0,0", screen);
        Assert.Contains("Restore: \"Restore\" colour 0.5,0.5,0.5", screen);
        Assert.Contains("nothing named Restore to touch", screen);

        // Leaves 100 gold, which is short of the Blacksmith's 200 even though the rank is met.
        // Restore stays untouchable, and nothing is paid or raised.
        Player.Get().RemoveMoney(4900, 0, 0, 0);
        screen = Play("tap Back", "tap Blacksmith", "wait 3", "tap Restore", "show");
        Assert.Contains("RequiredRank: \"Novice\" colour 0,1,0", screen);
        Assert.Contains("nothing named Restore to touch", screen);
        Assert.Equal(0, SerialisationHelper.GetBuildingLevel("Blacksmith"));
        Assert.Equal(100, Player.Get().Gold);
    }

    /// <summary>
    /// Each row gives the building, the panel tapped, the saved part it raises, the sound expected,
    /// and the raised building's label. For the Jeweler, the StaffGem panel raises RingSetting and
    /// the label reads "Staffmaker".
    /// </summary>
    [Theory]
    [InlineData("Blacksmith", "WeaponType", "WeaponType", "WeaponUpgrade", "Blacksmith Lv.2")]
    [InlineData("Armourer", "ArmourMaterial", "ArmourMaterial", "ArmourUpgrade", "Armorer Lv.2")]
    [InlineData("Jeweler", "StaffGem", "RingSetting", "StaffUpgrade", "Staffmaker Lv.2")]
    [InlineData("Shieldmaker", "ShieldSize", "ShieldSize", "ArmourUpgrade", "Shieldmaker Lv.2")]
    public void AShopSellsTheNextUpgradeAndRaisesItsBuilding(string building, string panel, string part, string sound, string raised)
    {
        SaveHero(2000, 300, 300, 0);
        SerialisationHelper.SetBuildingLevel(building, 1);

        string screen = Play("tap " + building, "wait 1", "show");
        Assert.Contains(panel + "Level: \"Lv.1\"", screen);
        Assert.Contains("Gold: \"200\"", screen);

        screen = Play("tap " + panel, "show");
        Assert.Contains("ProgressBar [Bar]", screen);
        Assert.Contains(sound, screen);
        // The part is saved at level 2 and gold drops from 2000 to 1800 the moment the panel is
        // tapped, while the progress bar is still showing.
        Assert.Contains(part + "=2;", SerialisationHelper.GetSavedPlayer());
        Assert.Equal(1800, Player.Get().Gold);

        // After four seconds the bar is gone. The panel reads Lv.2, and because the building is
        // still level 1 it now asks for a building upgrade.
        screen = Play("wait 4", "show");
        Assert.DoesNotContain("ProgressBar", screen);
        Assert.Contains("UpgradeComplete", screen);
        Assert.Contains(panel + "Level: \"Lv.2\"", screen);
        Assert.Contains(panel + "Status: \"Upgrade building\"", screen);

        screen = Play("tap UpgradeBuilding", "tap Confirm", "show");
        Assert.Contains(raised, screen);
        Assert.Contains(panel + "Status: \"\"", screen);
        Assert.Equal(2, SerialisationHelper.GetBuildingLevel(building));
        // 300 is 1800 minus the 1500 paid for raising the building to level 2. After the raise,
        // the panel status is cleared.
        Assert.Equal(300, Player.Get().Gold);

        // Going back plays DoorClose and removes the shop's building label from the screen.
        screen = Play("tap Back", "show");
        Assert.Contains("played: DoorClose", screen);
        Assert.DoesNotContain(raised, screen);
    }

    [Fact]
    public void ProgressBarKeepsItsStartEdgeAlongEitherAxis()
    {
        // The same setup is run once per fill direction. It checks the x minimum for LeftToRight
        // and the y minimum for BottomToTop.
        foreach (BarFillType fill in new[] { BarFillType.LeftToRight, BarFillType.BottomToTop }) {
            GeneralPurposeBar bar = new GameObject("Bar").AddComponent<GeneralPurposeBar>();
            bar.barFillType = fill;
            bar._barSprite = new GameObject("Fill").AddComponent<tk2dSprite>();
            bar._barSprite.transform.parent = bar.transform;
            bar._barSprite.transform.localPosition = new Vector3(30f, 30f, 0f);
            bar._barSprite.scale = new Vector3(300f, 300f, 1f);

            bar.SetBarPosition(0, 10, 5);

            Bounds bounds = bar._barSprite.renderer.bounds;
            // In both runs the fill's start edge is at -120 after SetBarPosition(0, 10, 5).
            Assert.Equal(-120f, fill == BarFillType.LeftToRight ? bounds.min.x : bounds.min.y);
        }
    }

    [Fact]
    public void PanelsSellNothingUnaffordableMissingOrAboveTheBuilding()
    {
        // The hero has 100 gold with WeaponType at 4 and WeaponMaterial at 2, under a level-1
        // Blacksmith.
        SaveHero(100, 1000, 1000, 1000, "WeaponType=4", "WeaponMaterial=2");
        SerialisationHelper.SetBuildingLevel("Blacksmith", 1);

        string screen = Play("tap Blacksmith", "wait 1", "tap WeaponType", "tap WeaponMaterial", "tap WeaponSharpness", "show");
        Assert.Contains("WeaponTypeStatus: \"Max Lvl!\"", screen);
        Assert.Contains("WeaponMaterialStatus: \"Upgrade building\"", screen);
        Assert.Contains("WeaponSharpnessTitle: \"Upgrade Weapon Sharpness\" colour 0.5,0.5,0.5", screen);
        // Each of the three taps finds no touchable panel: one is at max level, one needs the
        // building raised, and one is unaffordable. So exactly three "nothing named" lines appear,
        // and no purchase starts.
        Assert.Equal(3, screen.Split('\n').Count(l => l.StartsWith("nothing named")));
        Assert.DoesNotContain("ProgressBar", screen);
        Assert.Equal(100, Player.Get().Gold);
    }

    [Fact]
    public void TheBuildingUpgradeWantsItsCostAndStopsAtTheTop()
    {
        SaveHero(1000, 1000, 1000, 0);
        SerialisationHelper.SetBuildingLevel("Shieldmaker", 2);
        SerialisationHelper.SetBuildingLevel("Jeweler", 3);

        // A level-3 Jeweler shows a greyed "Max Lvl!" and cannot be upgraded further.
        string screen = Play("tap Jeweler", "wait 1", "tap UpgradeBuilding", "show");
        Assert.Contains("UpgradeBuilding: \"Max Lvl!\" colour 0.5,0.5,0.5", screen);
        Assert.Contains("nothing named UpgradeBuilding to touch", screen);

        // A level-2 Shieldmaker with 1000 gold shows Confirm greyed and untouchable, so the next
        // building level costs more than the hero holds.
        screen = Play("tap Back", "tap Shieldmaker", "wait 1", "tap UpgradeBuilding", "tap Confirm", "show");
        Assert.Contains("Confirm: \"Confirm\" colour 0.5,0.5,0.5", screen);
        Assert.Contains("nothing named Confirm to touch", screen);

        // Cancel followed by Escape leaves the shop with DoorClose, and the Shieldmaker stays at
        // level 2.
        screen = Play("tap Cancel", "key Escape", "show");
        Assert.Contains("DoorClose", screen);
        Assert.DoesNotContain("Shieldmaker Lv.", screen);
        Assert.Equal(2, SerialisationHelper.GetBuildingLevel("Shieldmaker"));
    }

    [Fact]
    public void RefreshReportsOnlyWhatTheSaveShows()
    {
        SocialiteSteam.ResetAchievements();
        // High part levels are saved, with WeaponSharpness one short at 3, under a level-3
        // Blacksmith. The sharpness upgrade then completes during the seven-second wait.
        SaveHero(5000, 1000, 1000, 1000, "WeaponType=4", "WeaponMaterial=4", "WeaponSharpness=3",
            "RingSetting=4", "RingMaterial=4", "RingDecoration=4", "ShieldType=4", "ShieldMaterial=4");
        SerialisationHelper.SetBuildingLevel("Blacksmith", 3);

        Play("tap Blacksmith", "wait 1", "tap WeaponSharpness", "wait 7");

        var done = new[] { "Spot of DIY", "Excalibur", "Shall Not Pass" };
        var notDone = new[] { "Home Improved", "Shining Armor", "Vibranium", "Freedom" };
        // After that refresh, exactly the three named achievements are set and the other four
        // remain unset.
        Assert.All(done, name => Assert.True(SocialiteSteam.isAchievementDone(name), name));
        Assert.All(notDone, name => Assert.False(SocialiteSteam.isAchievementDone(name), name));
    }
}
