using UnityEngine;

/// <summary>
/// Hands out breaky tiles made from the prefab, for tiles shown off the grid.
/// </summary>
public class TilePool : MonoBehaviour {
    public BreakyTile breakyPrefab;

    public BreakyTile GetFromPool() {
        return (BreakyTile)Instantiate(breakyPrefab);
    }
}
