/*
 * Checks what the hub shows for a fresh and a seeded save, and how taps and Escape open and close
 * its menus, through the host's printed screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HubTests : HostScene
{
    [Fact]
    public void FreshHubShowsNoScoreNoBuildingAndAClosedDoor()
    {
        string screen = Play("show");
        // The top score prints as eight zero-padded digits, e.g. 1234 as "00001234".
        Assert.Contains("TopScore: \"00000000\"", screen);
        Assert.DoesNotContain("Building [", screen);
        Assert.DoesNotContain("EndDoor", screen);
        // Without a saved music volume, the hub uses 0.80.
        Assert.Contains("Music sound volume 0.80", screen);
    }

    [Fact]
    public void HubShowsTheSavedScoreBuildingsVolumesAndRepairsRanks()
    {
        // Seeded before the first Play, because the session only starts, and reads the save, then.
        SerialisationHelper.Get().SetTopScore(1234);
        SerialisationHelper.SetBuildingLevel("Jeweler", 2);
        PlayerPrefs.SetInt("MusicVolume", 30);
        SerialisationHelper.SetObjectiveComplete("Learn to Play");

        string screen = Play("show");

        Assert.Contains("TopScore: \"00001234\"", screen);
        Assert.Contains("JewelerBuilding [Jeweler]", screen);
        Assert.DoesNotContain("BlacksmithBuilding", screen);
        Assert.Contains("Music sound volume 0.30", screen);
        // An objective completed with no rank saved complete makes the hub log its rank correction
        // and mark rank index 1 attained.
        Assert.Contains("Correcting Ranks", screen);
        Database database = Engine.Objects.Select(o => o.GetComponent<Database>()).First(d => d != null);
        Assert.True(database.AllRanks[1].Attained);
    }

    [Fact]
    public void WalkingToABuildingOpensItsMenuAndEscapeClosesMenus()
    {
        string screen = Play("tap Blacksmith", "wait 3", "show");
        // The hero ends the walk at the Blacksmith's position before its menu shows.
        Assert.Contains("OverworldCharacter [Hero] at -150,200", screen);
        Assert.Contains("RestoreTitle", screen);

        // Back closes the Blacksmith menu before the dungeon is tapped.
        screen = Play("tap Back", "tap Dungeon", "wait 2", "show");
        Assert.DoesNotContain("RestoreTitle", screen);
        Assert.Contains("RankName: \"Novice\"", screen);

        // The first Escape closes the dungeon menu; with no menu left, the second brings up the
        // settings panel, printed on one line.
        screen = Play("key Escape", "key Escape", "show");
        Assert.DoesNotContain("RankName", screen);
        Assert.Single(screen.Split('\n'), l => l.Contains("SettingsPanel"));
    }

    [Fact]
    public void SettingsButtonOpensTheSettingsMenu()
    {
        Assert.DoesNotContain("SettingsPanel", Play("show"));
        Assert.Contains("SettingsPanel", Play("tap SettingsButton", "show"));
    }
}
