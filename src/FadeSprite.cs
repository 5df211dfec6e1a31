using UnityEngine;

/// <summary>
/// Added at runtime: fades a sprite to transparent over fadeDuration, then removes itself.
/// </summary>
public class FadeSprite : MonoBehaviour {
    public tk2dSprite spriteToFade;
    public float fadeDuration = 0.5f;

    private float elapsed;
    private Color startColor;

    void Start() {
        startColor = spriteToFade.color;
    }

    void Update() {
        elapsed += Time.deltaTime;
        float alpha = 1f - Mathf.Min(elapsed / fadeDuration, 1f);
        spriteToFade.color = new Color(startColor.r, startColor.g, startColor.b, alpha);
        if (elapsed >= fadeDuration) {
            Destroy(this);
        }
    }
}
