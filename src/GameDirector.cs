using UnityEngine;

/// <summary>
/// The standard (non-chase) director; the rest of the game only reads its leeway flag, score and
/// time.
/// </summary>
public class GameDirector : GameDirectorBase {

    public bool tutorialLeeway;

    public ScoreTracker _scoreTracker;

    /// <summary>
    /// A collected resource, such as a reward ticker's award, goes to the hero.
    /// </summary>
    void Start() {
        ObjectBroker.Get().EventPublisher.ResourceCollected += (sender, e) => Player.Get().AddResource(e.resourceType, e.amount);
    }
}
