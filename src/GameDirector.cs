using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The standard (non-chase) director; the rest of the game only reads its leeway flag, score and
/// time.
/// </summary>
public class GameDirector : GameDirectorBase {

    public bool tutorialLeeway;

    public ScoreTracker _scoreTracker;

    /// <summary>
    /// A collected resource, such as a reward ticker's award, goes to the hero and is counted by
    /// the run's stats; the stairs prompt's descend ends the run.
    /// </summary>
    void Start() {
        ObjectBroker.Get().EventPublisher.ResourceCollected += _theEventPublisher_ResourceCollected;
        ObjectBroker.Get().EventPublisher.PlayerDismissedLevelEnd += (sender, e) => EndLevel();
    }

    void _theEventPublisher_ResourceCollected(object sender, ResourceCollectedEventArgs e) {
        Player.Get().AddResource(e.resourceType, e.amount);
        EventPublisher publisher = ObjectBroker.Get().EventPublisher;
        switch (e.resourceType) {
            case ResourceType.Gold:
                publisher.FireGoldGained(this, new EventArgs<KeyValuePair<RewardSource, int>>(new KeyValuePair<RewardSource, int>(e.source, e.amount)));
                break;
            case ResourceType.Wood:
                publisher.FireWoodGained(this, new EventArgs<int>(e.amount));
                break;
            case ResourceType.Stone:
                publisher.FireStoneGained(this, new EventArgs<int>(e.amount));
                break;
            case ResourceType.Experience:
                publisher.FireExpGained(this, new EventArgs<int>(e.amount));
                break;
        }
    }

    /// <summary>
    /// Stops the running director and the reward tickers, closes the run's stats with its time and
    /// shows the end screen for the level's objectives and rank.
    /// </summary>
    void EndLevel() {
        SmashDirector running = (SmashDirector)ObjectBroker.Get().GameDirector;
        running.levelComplete = true;
        foreach (RewardTicker ticker in FindObjectsOfType(typeof(RewardTicker))) {
            ticker.StopTicker();
        }
        TotalTimeSpent = running.TotalTimeSpent;
        FindObjectOfType<LevelStatTracker>().NotifyLevelEnd();
        LevelCompleteNotification.CreateNew(ObjectBroker.Get().LevelCompleteNotification, running.thisLevel.levelObjectives, running.thisLevel.levelRank);
    }
}
