using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Short message over the board for several matches at once or a long chain; it rises for its
/// lifetime and then destroys itself.
/// </summary>
public class BoardNotification : MonoBehaviour {
    public tk2dTextMesh textMesh;
    public float lifetime = 1f;
    public float riseDistance = 10f;

    private float elapsed;

    /// <summary>
    /// Shown where the prefab sits.
    /// </summary>
    public void InitialiseForMultiStrike(int matchCount) {
        if (matchCount == 2) {
            textMesh.SetText("Double Strike!");
        } else if (matchCount == 3) {
            textMesh.SetText("Triple Strike!");
        } else {
            textMesh.SetText(matchCount + "x Strike!");
        }
    }

    /// <summary>
    /// Shown over the middle of the tiles of the match that continued the chain.
    /// </summary>
    public void InitialiseForChain(int chainCount, List<GridObject> tiles) {
        textMesh.SetText("Chain x" + chainCount);
        Vector3 sum = Vector3.zero;
        foreach (GridObject tile in tiles) {
            sum = sum + tile.transform.position;
        }
        Vector3 centre = sum / tiles.Count;
        transform.position = new Vector3(centre.x, centre.y, transform.position.z);
    }

    void Update() {
        elapsed += Time.deltaTime;
        transform.position = transform.position + Vector3.up * (riseDistance / lifetime * Time.deltaTime);
        if (elapsed >= lifetime) {
            Destroy(gameObject);
        }
    }
}
