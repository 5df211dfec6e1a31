using UnityEngine;

/// <summary>
/// The run's score in four parts; CurrentScore is their sum.
/// </summary>
public class ScoreTracker : MonoBehaviour {
    public int runningScore;
    public int otherScore;
    public int mobKillScore;
    public int chestOpenScore;

    public int CurrentScore {
        get {
            return runningScore + otherScore + mobKillScore + chestOpenScore;
        }
    }

    /// <summary>
    /// Several matches in one step score one point per match.
    /// </summary>
    public void ScoreMultiAttack(int matchCount) {
        otherScore += matchCount;
    }
}
