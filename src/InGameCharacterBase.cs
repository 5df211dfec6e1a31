using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the hero in a level: keeps its home position on the track and runs it there when the
/// level starts.
/// </summary>
public abstract class InGameCharacterBase : MonoBehaviour {

    public tk2dAnimatedSprite animationComponent;

    public Vector3 homePosition;

    /// <summary>
    /// False until the first run home has arrived.
    /// </summary>
    public bool HasOfficiallyStarted;

    public AnimationToPoint currentAnimation;

    const float RunToHomeTime = 1f;

    public virtual void SetHomePosition(Vector3 newHomePosition) {
        homePosition = newHomePosition;
        transform.position = newHomePosition;
    }

    public void SetHomePositionNoMove(Vector3 newHomePosition) {
        homePosition = newHomePosition;
    }

    /// <summary>
    /// Moves from where the character stands to its home position over one second, then marks the
    /// level as started and calls onArrived.
    /// </summary>
    public void RunToHomePosition(Action onArrived) {
        StartCoroutine(RunHome(onArrived));
    }

    IEnumerator RunHome(Action onArrived) {
        Vector3 from = transform.position;
        float elapsed = 0f;

        while (elapsed < RunToHomeTime) {
            elapsed += Time.deltaTime;
            transform.position = from + (homePosition - from) * Mathf.Min(elapsed / RunToHomeTime, 1f);
            yield return null;
        }

        HasOfficiallyStarted = true;
        onArrived();
    }

    /// <summary>
    /// Records the animation to play; the flag is not used by this character.
    /// </summary>
    public void SetAnimation(AnimationToPoint animation, bool flag) {
        currentAnimation = animation;
    }
}
