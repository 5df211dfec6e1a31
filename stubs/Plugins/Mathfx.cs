// Stand-in for the Unify-wiki Mathfx helper class: only the float interpolations the game calls.
using UnityEngine;

public static class Mathfx {
    /// <summary>
    /// Smoothstep-style interpolation: slow at both ends, fastest in the middle.
    /// </summary>
    public static float Hermite(float start, float end, float value) {
        return start + (end - start) * (value * value * (3f - 2f * value));
    }

    /// <summary>
    /// Cosine-eased interpolation: starts slowly and speeds up towards the end.
    /// </summary>
    public static float Coserp(float start, float end, float value) {
        return start + (end - start) * (1f - Mathf.Cos(value * Mathf.PI * 0.5f));
    }

    /// <summary>
    /// Straight interpolation with value clamped to 0..1.
    /// </summary>
    public static float Lerp(float start, float end, float value) {
        return start + (end - start) * Mathf.Clamp01(value);
    }
}
