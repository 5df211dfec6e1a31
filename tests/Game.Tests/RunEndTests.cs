/*
 * Tests the end of a dungeon run: Descend, the results screen, rewards saved to the hero and
 * lifetime stats, and the return to the hub spinning up to the new top score. The constructor sets
 * FirstScene so each session starts in the testbed run. Other tests fire events through
 * EventPublisher directly and read LevelStatTracker and objectives without the host.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunEndTests : HostScene
{
    public RunEndTests()
    {
        // Set before any Play, because the session is created on the first Play.
        FirstScene = "testbed";
    }

    [Fact]
    public void DescendShowsTheEndOfTheRunAndOkGoesBackToTheHubSpinningUpToTheNewTopScore()
    {
        SerialisationHelper.Get().SetTopScore(5);
        PlayerPrefs.SetInt("LifetimeTotalPoints", 1000);
        // Twenty seconds lets the reward ticker reach its target and succeed.
        Assert.Contains("PowerupSuccess", Play("wait 20", "show"));
        RewardTicker ticker = Find<RewardTicker>();
        // Expected totals are the objectives' 200 gold and 100 experience plus the ticker's amount
        // when it pays that resource.
        int gold = 200 + (ticker.thisTickerType == ResourceType.Gold ? ticker.currentDisplayAmount : 0);
        int exp = 100 + (ticker.thisTickerType == ResourceType.Experience ? ticker.currentDisplayAmount : 0);
        EventPublisher publisher = Find<EventPublisher>();
        // Ten three-sword matches exceed Swordplay's target of 15.
        for (int i = 0; i < 10; i++) {
            publisher.FireMatch(BlockType.Sword, 3);
        }

        string screen = Play("tap Descend", "show");
        int score = Find<ScoreTracker>().CurrentScore;
        Assert.True(Find<SmashDirector>().levelComplete);
        Assert.True(Find<LevelStatTracker>().TimeSpent > 0);
        Assert.Contains(string.Format("FinalScore: \"{0:00000000}\"", score), screen);
        Assert.Contains("\\n", screen.Split('\n').Single(line => line.Contains("ProTip:")));
        // Learn to Play is already green, while Swordplay, still uncoloured, turns green later as
        // the results animate.
        Assert.Contains("ObjectiveName: \"Learn to Play\" colour 0,1,0", screen);
        Assert.Contains("ObjectiveName: \"Swordplay\"\n", screen);

        screen = Play("wait 1", "show");
        // The rank unlock leaves a RankUpToken for the dungeon menu to consume.
        Assert.Contains("RankUnlocked: \"Rank Novice\\nUnlocked\"", screen);
        Assert.NotNull(GameObject.Find("RankUpToken"));
        Assert.True(SerialisationHelper.IsRankComplete(1));
        Assert.True(Find<Database>().AllRanks[1].Attained);
        // The run's score beats the seeded 5, so it becomes the saved top score and is added to
        // the lifetime total.
        Assert.Equal(score, SerialisationHelper.Get().GetTopScore());
        Assert.Equal(1000 + score, LifetimeStats.Get().TotalPoints);
        // The ticker's award and the two objectives' rewards are in the saved hero and counted.
        Assert.Contains(string.Format("Gold={0};Stone=40;Wood=40;Exp={1};", gold, exp), SerialisationHelper.GetSavedPlayer());
        LifetimeStats lifetime = LifetimeStats.Get();
        Assert.Equal(new[] { gold, 40, 40, exp }, new[] { lifetime.GoldGained.Value, lifetime.WoodGained.Value, lifetime.StoneGained.Value, lifetime.ExpGained.Value });

        screen = Play("wait 4", "show");
        Assert.Contains("ObjectiveName: \"Swordplay\" colour 0,1,0", screen);
        Assert.Contains("Gold: \"100\"", screen);
        // Woodcutter was not met, so it shows red.
        Assert.Contains("ObjectiveName: \"Woodcutter\" colour 0.9,0.2,0.2", screen);

        // A second tap in the same frame starts no second transition.
        GameObject.Find("OK").GetComponent<FingerTappable>().Tap();
        Assert.Contains("scene NewOverworld", Play("tap OK", "show"));
        // Only one transition exists although OK was tapped twice.
        Assert.Single(Engine.Objects, o => o.GetComponent<LevelTransition>());
        // The hub first shows the old top score and counts up to the new one within about six
        // seconds.
        Assert.Contains("TopScore: \"00000005\"", Play("wait 0.2", "show"));
        Assert.Contains(string.Format("TopScore: \"{0:00000000}\"", score), Play("wait 6", "show"));
    }

    [Fact]
    public void TopScoreIsKeptWhenTheRunOnlyTiesIt()
    {
        Play("wait 1");
        // Forcing levelComplete ends the run, so the score can be read before Descend.
        Find<SmashDirector>().levelComplete = true;
        Play("wait 0.1");
        int score = Find<ScoreTracker>().CurrentScore;
        // Seeding the top score equal to the run's score makes this a tie.
        SerialisationHelper.Get().SetTopScore(score);

        Play("tap Descend", "wait 1");

        // A tie leaves no score token, so the hub keeps the stored top score.
        Assert.Null(Find<LevelScoreToken>());
        Assert.Contains(string.Format("TopScore: \"{0:00000000}\"", score), Play("tap OK", "wait 1", "show"));
    }

    [Fact]
    public void ATickerShortOfItsTargetAtTheRunsEndFailsAndNeverPays()
    {
        // Descending after one second ends the run before the ticker reaches its target.
        Play("wait 1");
        string screen = Play("tap Descend", "wait 20", "show");

        Assert.Contains("PowerupFail", screen);
        Assert.DoesNotContain("PowerupSuccess", screen);
        Assert.Null(Find<RewardTicker>());
        // The failed ticker is removed and nothing is paid or counted.
        Assert.Contains("Gold=0;Stone=0;Wood=0;Exp=0;", SerialisationHelper.GetSavedPlayer());
        Assert.Equal(0, LifetimeStats.Get().GoldGained.Value + LifetimeStats.Get().ExpGained.Value);
    }

    [Fact]
    public void IgnoreRemovesThePromptAndReportsTheTileHandled()
    {
        Play();
        var handled = new List<SpecialTileHandledEventArgs>();
        // Records each SpecialTileHandled event so the test can check Ignore fires exactly one.
        Find<EventPublisher>().SpecialTileHandled += (sender, e) => handled.Add(e);

        string screen = Play("tap Ignore", "show");

        Assert.Single(handled);
        Assert.DoesNotContain("Descend", screen);
        Assert.Null(Find<LevelCompleteNotification>());
    }

    [Fact]
    public void ObjectiveCompletesWhenItsCounterReachesTheTarget()
    {
        Play();
        LevelStatTracker tracker = Find<LevelStatTracker>();
        Objective swordplay = Find<Database>().AllObjectives.Single(o => o.ObjectiveName == "Swordplay");

        // 14 is one short of the target and 15 reaches it.
        tracker.SwordsMatched = 14;
        Assert.False(swordplay.IsObjectiveComplete(tracker));
        tracker.SwordsMatched = 15;
        Assert.True(swordplay.IsObjectiveComplete(tracker));
    }

    [Fact]
    public void StatTrackerCountsMatchKindsLengthsStrikesAndGoldBySource()
    {
        Play();
        EventPublisher publisher = Find<EventPublisher>();
        LevelStatTracker tracker = Find<LevelStatTracker>();

        // Ring matches count toward StavesMatched and item matches toward BackpacksMatched, while
        // TotalMatches counts one per match event: 2 here.
        publisher.FireMatch(BlockType.Ring, 3);
        publisher.FireMatch(BlockType.Item, 4);
        // A length of 3 counts nothing, 4 adds a four-in-a-row and each 5 adds a five-in-a-row.
        foreach (int length in new[] { 3, 4, 5, 5 }) {
            publisher.FireLongMatch(length);
        }
        // Three strikes count as a triple, and neither 3 nor 4 counts as a double.
        foreach (int strikes in new[] { 3, 4 }) {
            publisher.FireMultimatch(strikes);
        }
        // Gold is split by source: Objective gold goes to ObjectiveGold and Unspecified gold to
        // CorridorGold.
        publisher.FireResourceCollected(new ResourceCollectedEventArgs(100, ResourceType.Gold, RewardSource.Objective));
        publisher.FireResourceCollected(new ResourceCollectedEventArgs(30, ResourceType.Gold, RewardSource.Unspecified));

        Assert.Equal(2, tracker.TotalMatches);
        Assert.Equal(3, tracker.StavesMatched);
        Assert.Equal(4, tracker.BackpacksMatched);
        Assert.Equal(1, tracker.FourInARows);
        Assert.Equal(2, tracker.FiveInARows);
        Assert.Equal(1, tracker.TripleStrikes);
        Assert.Equal(0, tracker.DoubleStrikes);
        Assert.Equal(100, tracker.ObjectiveGold);
        Assert.Equal(30, tracker.CorridorGold);
    }
}
