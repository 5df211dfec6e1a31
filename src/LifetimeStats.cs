/*
 * Each field pairs a PlayerPrefs key with a count. Get builds a new instance and loads every key
 * through All, and a key never saved reads as 0. LogLevelEnd folds one tracker's totals into the
 * loaded values and writes every key back through the same list. Each instance is its own
 * snapshot, so one fetched before another logs a run keeps the older values.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All-time totals over every run, kept in PlayerPrefs. Get reads them fresh each time;
/// LogLevelEnd adds a finished run and saves at once. FinalPoints and HighestChain keep the best
/// run, the others add up.
/// </summary>
public class LifetimeStats {
    public LifetimeStat TimeSpent = new LifetimeStat("LifetimeTimeSpent");
    public LifetimeStat MobsKilled = new LifetimeStat("LifetimeMobsKilled");
    public LifetimeStat ChestsOpened = new LifetimeStat("LifetimeChestsOpened");
    public LifetimeStat FinalPoints = new LifetimeStat("LifetimeFinalPoints");
    public LifetimeStat DoubleStrikes = new LifetimeStat("LifetimeDoubleStrikes");
    public LifetimeStat TripleStrikes = new LifetimeStat("LifetimeTripleStrikes");
    public LifetimeStat HighestChain = new LifetimeStat("LifetimeHighestChain");
    public LifetimeStat BossMobsKilled = new LifetimeStat("LifetimeBossMobsKilled");
    public LifetimeStat GoldGained = new LifetimeStat("LifetimeGoldGained");
    public LifetimeStat WoodGained = new LifetimeStat("LifetimeWoodGained");
    public LifetimeStat StoneGained = new LifetimeStat("LifetimeStoneGained");
    public LifetimeStat ExpGained = new LifetimeStat("LifetimeExpGained");
    public LifetimeStat FourInARows = new LifetimeStat("LifetimeFourInARows");
    public LifetimeStat FiveInARows = new LifetimeStat("LifetimeFiveInARows");
    /// <summary>
    /// Private and exposed only through the read-only TotalPoints, so callers cannot change it
    /// outside LogLevelEnd.
    /// </summary>
    private LifetimeStat _totalPoints = new LifetimeStat("LifetimeTotalPoints");

    /// <summary>
    /// The sum of every run's final score.
    /// </summary>
    public int TotalPoints {
        get { return _totalPoints.Value; }
    }

    public static LifetimeStats Get() {
        LifetimeStats stats = new LifetimeStats();
        foreach (LifetimeStat stat in stats.All()) {
            stat.Value = PlayerPrefs.GetInt(stat.Key, 0);
        }
        return stats;
    }

    public void LogLevelEnd(LevelStatTracker tracker) {
        TimeSpent.Value += tracker.TimeSpent;
        MobsKilled.Value += tracker.MobsKilled;
        ChestsOpened.Value += tracker.ChestsOpened;
        // With a best of 1200 and a run scoring 900, FinalPoints stays 1200 while _totalPoints
        // below still grows by 900.
        FinalPoints.Value = Mathf.Max(FinalPoints.Value, tracker.FinalPoints);
        DoubleStrikes.Value += tracker.DoubleStrikes;
        TripleStrikes.Value += tracker.TripleStrikes;
        HighestChain.Value = Mathf.Max(HighestChain.Value, tracker.HighestChain);
        BossMobsKilled.Value += tracker.BossMobsKilled;
        // Corridor and objective gold go into one lifetime total.
        GoldGained.Value += tracker.CorridorGold + tracker.ObjectiveGold;
        WoodGained.Value += tracker.WoodGained;
        StoneGained.Value += tracker.StoneGained;
        ExpGained.Value += tracker.ExpGained;
        FourInARows.Value += tracker.FourInARows;
        FiveInARows.Value += tracker.FiveInARows;
        _totalPoints.Value += tracker.FinalPoints;

        foreach (LifetimeStat stat in All()) {
            PlayerPrefs.SetInt(stat.Key, stat.Value);
        }
    }

    /// <summary>
    /// A new list of all fifteen stat objects is built on each call. Both loading and saving walk
    /// only this list, so a stat left out of it would neither load nor save.
    /// </summary>
    private List<LifetimeStat> All() {
        return new List<LifetimeStat>() {
            TimeSpent, MobsKilled, ChestsOpened, FinalPoints, DoubleStrikes, TripleStrikes, HighestChain,
            BossMobsKilled, GoldGained, WoodGained, StoneGained, ExpGained, FourInARows, FiveInARows, _totalPoints
        };
    }
}
