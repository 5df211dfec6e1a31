using UnityEngine;

/// <summary>
/// Added at runtime: takes a text mesh's alpha from fadeFrom to fadeTo over fadeDuration, then
/// removes itself. Without textToFade it fades the text mesh on its own object.
/// </summary>
public class FadeText : MonoBehaviour {
    public tk2dTextMesh textToFade;
    public float fadeDuration = 0.5f;
    public float fadeFrom = 1f;
    public float fadeTo = 0f;

    private float elapsed;
    private Color topColor;
    private Color bottomColor;

    void Start() {
        if (textToFade == null) {
            textToFade = GetComponent<tk2dTextMesh>();
        }
        topColor = textToFade.color;
        bottomColor = textToFade.color2;
    }

    void Update() {
        elapsed += Time.deltaTime;
        float alpha = Mathf.Lerp(fadeFrom, fadeTo, Mathf.Min(elapsed / fadeDuration, 1f));
        textToFade.color = new Color(topColor.r, topColor.g, topColor.b, alpha);
        textToFade.color2 = new Color(bottomColor.r, bottomColor.g, bottomColor.b, alpha);
        textToFade.Commit();
        if (elapsed >= fadeDuration) {
            Destroy(this);
        }
    }
}
