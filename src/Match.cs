using System.Collections.Generic;

/// <summary>
/// A run of three or more matched tiles in one row or column. OriginalTile is the tile a slide
/// moved, when the match comes from a slide.
/// </summary>
public class Match {
    public List<GridObject> matchedTiles = new List<GridObject>();
    public GridObject OriginalTile;
    public ScrollDirection Direction;

    public bool ContainsOneOf(List<GridObject> objects) {
        foreach (var tile in matchedTiles) {
            if (objects.Contains(tile)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The type of the first non-wild tile, since wild tiles take the type of the run; a run of
    /// wilds only is Wild.
    /// </summary>
    public BlockType GetMatchType() {
        foreach (var tile in matchedTiles) {
            if (tile.breaky != null && tile.breaky.BlockType != BlockType.Wild) {
                return tile.breaky.BlockType;
            }
        }
        return BlockType.Wild;
    }
}
