using UnityEngine;

/// <summary>
/// Connector sprite of a match preview, kept halfway between the two face sprites it joins while
/// it is out of the pool.
/// </summary>
public class InBetweenVis : MonoBehaviour {
    public tk2dSprite firstSprite;
    public tk2dSprite secondSprite;
    public bool IsHorizontal;
    public bool inPool;

    public void Init() {
        inPool = false;
        PlaceBetween();
    }

    void Update() {
        if (!inPool) {
            PlaceBetween();
        }
    }

    /// <summary>
    /// Keeps its own z, so it stays on the preview's plane.
    /// </summary>
    private void PlaceBetween() {
        var middle = (firstSprite.transform.position + secondSprite.transform.position) / 2;
        transform.position = new Vector3(middle.x, middle.y, transform.position.z);
    }

    public void SetAlpha(float alpha) {
        GetComponent<tk2dSprite>().color = new Color(1, 1, 1, alpha);
    }
}
