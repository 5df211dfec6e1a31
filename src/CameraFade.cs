/*
 * Both phases run off one elapsed timer, and apexReached picks which half of Update runs.
 * AtFadeApex is raised once, on the first frame elapsed reaches fadeInTime, before any fading out.
 */
using System;
using UnityEngine;

/// <summary>
/// Full-screen sprite that fades to black, raises AtFadeApex at the darkest point, fades back and
/// destroys itself.
/// </summary>
public class CameraFade : MonoBehaviour {
    public event EventHandler AtFadeApex;

    public tk2dSprite fadeSprite;
    public float fadeInTime = 0.5f;
    public float fadeOutTime = 0.5f;

    private float elapsed;
    private bool apexReached;

    void Update() {
        elapsed += Time.deltaTime;

        if (!apexReached) {
            SetDarkness(Mathf.Min(elapsed / fadeInTime, 1f));
            if (elapsed >= fadeInTime) {
                apexReached = true;
                if (AtFadeApex != null) {
                    AtFadeApex(this, EventArgs.Empty);
                }
            }
            return;
        }

        // Fade-out time counts from the apex. With both times at 0.5, an elapsed of 0.75 gives a
        // darkness of 1 - 0.25 / 0.5 = 0.5.
        float fadingOut = elapsed - fadeInTime;
        SetDarkness(1f - Mathf.Min(fadingOut / fadeOutTime, 1f));
        if (fadingOut >= fadeOutTime) {
            Destroy(gameObject);
        }
    }

    private void SetDarkness(float alpha) {
        fadeSprite.color = new Color(0f, 0f, 0f, alpha);
    }
}
