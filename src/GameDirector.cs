using UnityEngine;

/// <summary>
/// The standard (non-chase) director; the rest of the game only reads its leeway flag, score and
/// time.
/// </summary>
public class GameDirector : GameDirectorBase {

    public bool tutorialLeeway;

    public ScoreTracker _scoreTracker;

    /// <summary>
    /// A collected resource, such as a reward ticker's award, goes to the hero; the stairs
    /// prompt's descend ends the run.
    /// </summary>
    void Start() {
        ObjectBroker.Get().EventPublisher.ResourceCollected += (sender, e) => Player.Get().AddResource(e.resourceType, e.amount);
        ObjectBroker.Get().EventPublisher.PlayerDismissedLevelEnd += (sender, e) => EndLevel();
    }

    /// <summary>
    /// Stops the running director, closes the run's stats with its time and shows the end screen
    /// for the level's objectives and rank.
    /// </summary>
    void EndLevel() {
        SmashDirector running = (SmashDirector)ObjectBroker.Get().GameDirector;
        running.levelComplete = true;
        TotalTimeSpent = running.TotalTimeSpent;
        FindObjectOfType<LevelStatTracker>().NotifyLevelEnd();
        LevelCompleteNotification.CreateNew(ObjectBroker.Get().LevelCompleteNotification, running.thisLevel.levelObjectives, running.thisLevel.levelRank);
    }
}
