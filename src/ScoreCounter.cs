using UnityEngine;

/// <summary>
/// Shows the distance score of the chase and records it as the tracker's running score.
/// </summary>
public class ScoreCounter : MonoBehaviour {
    public tk2dTextMesh scoreText;
    public ScoreTracker _scoreTracker;

    void Awake() {
        if (_scoreTracker == null) {
            _scoreTracker = this.FindObjectOfType<ScoreTracker>();
        }
    }

    public void UpdateScore(int score) {
        scoreText.SetText(score + "m");
        _scoreTracker.runningScore = score;
    }
}
