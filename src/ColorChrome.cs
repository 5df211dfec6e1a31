using UnityEngine;

/// <summary>
/// The coloured frame around the play area; it takes the progress colour once the run is under way.
/// </summary>
public class ColorChrome : MonoBehaviour {

    public tk2dSprite[] chromeSprites;
    public Color progressColor = Color.white;

    public void SetProgress() {
        foreach (tk2dSprite sprite in chromeSprites) {
            sprite.color = progressColor;
        }
    }
}
