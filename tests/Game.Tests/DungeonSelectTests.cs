/*
 * Tests the dungeon select menu by typing commands into the host and reading back the printed
 * screen, with Find reaching live components for state the screen does not print. The constructor
 * marks ranks 1 and 2 complete before each test, so the menu has several attained ranks to step
 * through. ObjectiveNames turns a screen into the objective names in the order they are printed,
 * so assertions check that order as well as membership. Grey is the suffix the printer adds to a
 * greyed label.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DungeonSelectTests : HostScene
{
    /// <summary>
    /// The screen printer appends this to a label drawn greyed out, so a rank button line ending in
    /// it marks that end of the attained range.
    /// </summary>
    const string Grey = " colour 0.5,0.5,0.5";

    public DungeonSelectTests()
    {
        // Ranks 1 to 3 attained.
        SerialisationHelper.SetRankComplete(1);
        SerialisationHelper.SetRankComplete(2);
    }

    /// <summary>
    /// Splits the screen into lines, keeps those containing "ObjectiveName: " and takes the text
    /// between the first pair of quotes; e.g. `ObjectiveName: "Swordplay" colour 0,1,0` yields
    /// Swordplay.
    /// </summary>
    static string[] ObjectiveNames(string screen)
    {
        return screen.Split('\n').Where(l => l.Contains("ObjectiveName: ")).Select(l => l.Split('"')[1]).ToArray();
    }

    [Fact]
    public void MenuOpensOnTheHighestRankAndEnterCarriesItsLevelIntoTheDungeon()
    {
        // With these two marked complete, the menu skips them, so the list asserted below holds
        // only the three still open.
        SerialisationHelper.SetObjectiveComplete("Learn to Play");
        SerialisationHelper.SetObjectiveComplete("Stonecutter");

        // The wait lets the walk to the building finish and the menu open before the screen is
        // printed.
        string screen = Play("tap Dungeon", "wait 3", "show");

        // The menu opens on Vagabond, the highest attained rank, which is rank index 3 as checked
        // after entering.
        Assert.Contains("RankName: \"Vagabond\"", screen);
        Assert.Contains("ScoreModifier: \"2x\"", screen);
        Assert.Contains("CollectionModifier: \"1.2x\"", screen);
        Assert.Contains("MobName3: \"FireElemental\"", screen);
        Assert.Contains("Mob4 [Sorcerer]", screen);
        string[] open = { "Swordplay", "Woodcutter", "Master Wayfarer" };
        Assert.Equal(open, ObjectiveNames(screen));

        // After Enter, the printed screen starts with the newly loaded testbed scene.
        screen = Play("tap EnterDungeon", "wait 1", "show");

        Assert.StartsWith("scene testbed", screen);
        // The loaded level carries the menu's rank and the same open objectives in the same order.
        Level level = Find<LevelLoader>().GetLevel(null);
        Assert.Equal(3, level.levelRank.RankIndex);
        Assert.Equal(open, level.levelObjectives.Select(o => o.ObjectiveName));
        Assert.Equal(8, Find<LevelDescriptorToken>()._actual.ItemValues.Count);
        // Entering on rank 3 leaves VeryFirstRun unset, unlike the rank 1 entry in the next test.
        Assert.Equal(0, PlayerPrefs.GetInt("VeryFirstRun", 0));
    }

    [Fact]
    public void RankButtonsStepThroughAttainedRanksAndGreyAtBothEnds()
    {
        string screen = Play("tap Dungeon", "wait 3", "show");
        // At the top attained rank only the right button is greyed.
        Assert.Contains("RankRight: \">\"" + Grey, screen);
        Assert.DoesNotContain("RankLeft: \"<\"" + Grey, screen);

        // Two left taps step from rank 3 through 2 to 1.
        screen = Play("tap RankLeft", "wait 1", "tap RankLeft", "wait 1", "show");
        Assert.Equal("Novice", Find<DungeonSelectGui>().rankNameTextMesh.text);
        Assert.Contains("ScoreModifier: \"1x\"", screen);
        Assert.DoesNotContain("Mob4", screen);
        Assert.Equal(new[] { "Learn to Play", "Swordplay", "Woodcutter" }, ObjectiveNames(screen));
        Assert.Contains("RankLeft: \"<\"" + Grey, screen);
        // Once greyed, the left button is not tappable, so the host finds nothing by that name.
        Assert.Contains("nothing named RankLeft", Play("tap RankLeft"));

        // One step right lands on rank 2, which is neither end, so no button is greyed.
        screen = Play("tap RankRight", "wait 1", "show");
        Assert.Equal("Wayfarer", Find<DungeonSelectGui>().rankNameTextMesh.text);
        Assert.DoesNotContain(Grey, screen);

        // Back on rank 1, two taps on Enter before the load start one run, the very first.
        Play("tap RankLeft", "wait 1");
        // Tapping the component directly twice, in the same frame, checks that the second tap
        // before the load starts is ignored.
        FingerTappable enter = Find<DungeonSelectGui>()._enterDungeonButton;
        enter.Tap();
        enter.Tap();
        Play("wait 0.1");
        // Exactly one descriptor token and one transition mean only one run was started.
        Assert.Single(Engine.Objects, o => o.GetComponent<LevelDescriptorToken>() != null);
        Assert.Single(Engine.Objects, o => o.GetComponent<LevelTransition>() != null);
        Assert.Equal(1, Find<LevelLoader>().GetLevel(null).levelRank.RankIndex);
        // A run entered on rank 1 records VeryFirstRun as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("VeryFirstRun", 0));
    }

    [Fact]
    public void ObjectivesComeInIndexOrderWhateverTheDatabaseOrder()
    {
        // Printing once starts the host session so the Database exists before it is edited.
        Play("show");
        // Reversing the list in place before the menu opens shows that the menu orders objectives
        // by index, not by list position.
        Find<Database>().AllObjectives.Reverse();
        // A description with no space in its first 24 characters is shown whole.
        Find<Database>().AllObjectives.Find(o => o.ObjectiveName == "Swordplay")._objectiveDescription = "Match_swords_three_times_in_a_run";
        string screen = Play("tap Dungeon", "wait 3", "show");
        Assert.Equal(new[] { "Learn to Play", "Swordplay", "Woodcutter" }, ObjectiveNames(screen));
        // The 33-character description, with no space in its first 24 characters, is printed
        // unshortened.
        Assert.Contains("ObjectiveDescription: \"Match_swords_three_times_in_a_run\"", screen);
    }

    [Fact]
    public void RankUpTokenStartsOneRankBelowAndMovesToTheNewRank()
    {
        // A RankUpToken kept across loads makes the menu treat the visit as a fresh rank up.
        Object.DontDestroyOnLoad(new GameObject("RankUpToken"));

        string screen = Play("tap Dungeon");
        // Polls up to 60 times at 0.1 seconds, about six seconds in all, until the menu shows,
        // since the walk time is not fixed.
        for (int i = 0; i < 60 && !screen.Contains("ScoreModifier"); i++) {
            screen = Play("wait 0.1", "show");
        }
        // The menu first shows 1.5x, the modifier of the rank one below the highest.
        Assert.Contains("ScoreModifier: \"1.5x\"", screen);

        screen = Play("wait 1", "show");
        // A second later it has moved to rank 3 and destroyed the token, so the rank up plays only
        // once.
        Assert.Contains("ScoreModifier: \"2x\"", screen);
        Assert.Equal("Vagabond", Find<DungeonSelectGui>().rankNameTextMesh.text);
        Assert.Null(GameObject.Find("RankUpToken"));
    }
}
