using UnityEngine;

/// <summary>
/// Base of the directors that run a level: the level's clocks and the placing of characters along
/// the track.
/// </summary>
public abstract class GameDirectorBase : MonoBehaviour {

    public bool levelComplete;

    public float timeMoving;
    public float timeSincePlayerStart;
    public float TotalTimeSpent;

    /// <summary>
    /// Does nothing here; a director with a clock to boost overrides it.
    /// </summary>
    public virtual void BoostTime(int matchCount, bool characterShift) {
    }

    /// <summary>
    /// Does nothing here; a director that resolves matches overrides it.
    /// </summary>
    public virtual void HandleMatches(MatchSet matches, MatchSource source = MatchSource.BoardMovement) {
    }

    /// <summary>
    /// Progress is a percentage of the way from start to end and is not clamped: 0 is start, 100
    /// is end, and a negative progress lies behind start.
    /// </summary>
    public Vector3 GetCharacterPosition(float progress, Vector3 start, Vector3 end) {
        return start + (end - start) * (progress / 100f);
    }
}
