using UnityEngine;

/// <summary>
/// The standard (non-chase) director; the rest of the game only reads its leeway flag, score and
/// time.
/// </summary>
public class GameDirector : GameDirectorBase {

    public bool tutorialLeeway;

    public ScoreTracker _scoreTracker;
}
