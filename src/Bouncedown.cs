using System;
using UnityEngine;

/// <summary>
/// Added at runtime: eases the object up by distanceUp, then drops it by distanceDown, calls
/// callback and removes itself. Negative distances run the bounce the other way.
/// </summary>
public class Bouncedown : MonoBehaviour {
    public float distanceUp = 2f;
    public float timeToApex = 0.2f;
    public float distanceDown = 50f;
    public float timeToBottom = 0.5f;
    public Action callback;

    private float elapsed;
    private float appliedOffset;

    void Update() {
        elapsed += Time.deltaTime;

        float offset;
        if (elapsed < timeToApex) {
            float rising = elapsed / timeToApex;
            offset = distanceUp * (1f - (1f - rising) * (1f - rising));
        } else {
            float falling = Mathf.Min((elapsed - timeToApex) / timeToBottom, 1f);
            offset = distanceUp - distanceDown * falling * falling;
        }

        // Only the change is applied, so other movement of the object is kept.
        transform.position = transform.position + Vector3.up * (offset - appliedOffset);
        appliedOffset = offset;

        if (elapsed >= timeToApex + timeToBottom) {
            if (callback != null) {
                callback();
            }
            Destroy(this);
        }
    }
}
