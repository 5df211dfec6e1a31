using System;
using UnityEngine;

/// <summary>
/// Added at runtime: flips a text mesh between its base and second colour pairs every
/// flashInterval, each pair drifting from its start to its end colours over flashDuration. It
/// ends on the end base colours, calls callback and removes itself.
/// </summary>
public class FlashingText : MonoBehaviour {
    public tk2dTextMesh meshToFlash;

    public Color startBaseColor;
    public Color startBottomBaseColor;
    public Color startSecondColor;
    public Color startBottomSecondColor;
    public Color endBaseColor;
    public Color endBottomBaseColor;
    public Color endSecondColor;
    public Color endBottomSecondColor;

    public float flashInterval = 0.1f;
    public float flashDuration = 0.5f;
    public Action callback;

    private float elapsed;

    void Update() {
        elapsed += Time.deltaTime;

        if (elapsed >= flashDuration) {
            meshToFlash.color = endBaseColor;
            meshToFlash.color2 = endBottomBaseColor;
            meshToFlash.Commit();
            if (callback != null) {
                callback();
            }
            Destroy(this);
            return;
        }

        float progress = elapsed / flashDuration;
        bool second = Mathf.FloorToInt(elapsed / flashInterval) % 2 == 1;
        if (second) {
            meshToFlash.color = Blend(startSecondColor, endSecondColor, progress);
            meshToFlash.color2 = Blend(startBottomSecondColor, endBottomSecondColor, progress);
        } else {
            meshToFlash.color = Blend(startBaseColor, endBaseColor, progress);
            meshToFlash.color2 = Blend(startBottomBaseColor, endBottomBaseColor, progress);
        }
        meshToFlash.Commit();
    }

    private static Color Blend(Color from, Color to, float t) {
        return new Color(Mathf.Lerp(from.r, to.r, t), Mathf.Lerp(from.g, to.g, t), Mathf.Lerp(from.b, to.b, t));
    }
}
