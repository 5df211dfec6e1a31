using UnityEngine;

/// <summary>
/// Screen cover carried across a scene load: it moves over the camera, survives the load, then
/// slides away and destroys itself. Up and Down say which way it leaves.
/// </summary>
public class LevelTransition : MonoBehaviour {
    /// <summary>
    /// Distance in front of the camera while covering.
    /// </summary>
    public float coverDepth = 1f;
    public float moveAwayDistance = 200f;
    public float moveAwayTime = 0.5f;

    /// <summary>
    /// Scenes that never call MoveAway are uncovered after this long.
    /// </summary>
    public float uncoverAfterLoad = 0.5f;

    private float direction = 1f;
    private bool loading;
    private float sinceLoad;
    private bool movingAway;
    private float movedFor;

    public void TransitionToLevelUp(string scene) {
        direction = 1f;
        Transition(scene);
    }

    public void TransitionToLevelDown(string scene) {
        direction = -1f;
        Transition(scene);
    }

    /// <summary>
    /// The load itself happens at the end of the frame, with the cover already in place.
    /// </summary>
    private void Transition(string scene) {
        CoverScreen();
        DontDestroyOnLoad(gameObject);
        loading = true;
        Application.LoadLevel(scene);
    }

    /// <summary>
    /// Starts the slide off the new scene's camera; a second call does nothing.
    /// </summary>
    public void MoveAway() {
        if (movingAway) {
            return;
        }
        loading = false;
        movingAway = true;
        CoverScreen();
    }

    private void CoverScreen() {
        Vector3 cam = Camera.main.transform.position;
        transform.position = new Vector3(cam.x, cam.y, cam.z + coverDepth);
    }

    void Update() {
        if (loading) {
            sinceLoad += Time.deltaTime;
            if (sinceLoad >= uncoverAfterLoad) {
                MoveAway();
            }
            return;
        }

        if (!movingAway) {
            return;
        }

        movedFor += Time.deltaTime;
        transform.position = transform.position + Vector3.up * (direction * moveAwayDistance / moveAwayTime * Time.deltaTime);
        if (movedFor >= moveAwayTime) {
            Destroy(gameObject);
        }
    }
}
