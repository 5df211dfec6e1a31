using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board: a XSize by YSize array of grid objects, cell (0, 0) centred on _gridOrigin at the
/// bottom left, rows going up. Refills let the tiles of a column fall down into the holes and
/// drop new tiles in from above.
/// </summary>
public class TheGrid : MonoBehaviour {
    public int XSize = 7;
    public int YSize = 7;
    public Vector3 _cellSize = new Vector3(10f, 10f, 0f);
    public Vector3 _gridOrigin = new Vector3(-30f, -30f, 0f);
    public GridObject[,] _gridArray;
    public TileGenerator _tileGenerator;

    /// <summary>
    /// The chart new tiles are rolled from; set by the BoardLoader when it builds the board.
    /// </summary>
    public Dictionary<float, InactiveGridObject> tileChart;

    void Awake() {
        _gridArray = new GridObject[XSize, YSize];
    }

    public Vector3 GridSpaceToWorldSpace(int x, int y) {
        return new Vector3(_gridOrigin.x + x * _cellSize.x, _gridOrigin.y + y * _cellSize.y, _gridOrigin.z);
    }

    public GridObject GetGridItemAt(int x, int y) {
        return _gridArray[x, y];
    }

    /// <summary>
    /// A new list, left to right, that the caller may change.
    /// </summary>
    public List<GridObject> GetRow(int y) {
        var row = new List<GridObject>();
        for (int x = 0; x < XSize; x++) {
            row.Add(_gridArray[x, y]);
        }
        return row;
    }

    /// <summary>
    /// A new list, bottom to top, that the caller may change.
    /// </summary>
    public List<GridObject> GetColumn(int x) {
        var column = new List<GridObject>();
        for (int y = 0; y < YSize; y++) {
            column.Add(_gridArray[x, y]);
        }
        return column;
    }

    /// <summary>
    /// Puts the tile in the cell at once, without a tween.
    /// </summary>
    internal void PlaceTile(GridObject tile, int x, int y) {
        tile.CurrentX = x;
        tile.CurrentY = y;
        _gridArray[x, y] = tile;
        tile.transform.position = GridSpaceToWorldSpace(x, y);
    }

    /// <summary>
    /// Empties the tile's cell; the hole stays until the column is refilled.
    /// </summary>
    public void RemoveTile(GridObject tile) {
        _gridArray[tile.CurrentX, tile.CurrentY] = null;
    }

    /// <summary>
    /// In every dirty column the remaining tiles fall down to close the holes and new tiles from
    /// the tile generator fill the top, starting above the grid. Once every moved tile has
    /// arrived, callback gets the fallen and the new tiles.
    /// </summary>
    public void RefillColumns(Dictionary<int, bool> dirtyColumns, Action<List<GridObject>> callback) {
        var changedTiles = new List<GridObject>();

        foreach (var column in dirtyColumns) {
            if (!column.Value) {
                continue;
            }
            int x = column.Key;

            int nextY = 0;
            for (int y = 0; y < YSize; y++) {
                var tile = _gridArray[x, y];
                if (tile == null) {
                    continue;
                }
                if (y != nextY) {
                    _gridArray[x, y] = null;
                    _gridArray[x, nextY] = tile;
                    tile.CurrentY = nextY;
                    changedTiles.Add(tile);
                }
                nextY++;
            }

            // New tiles are stacked above the top row in the order they will land.
            int holes = YSize - nextY;
            for (int y = nextY; y < YSize; y++) {
                var newTile = _tileGenerator.CreateNewTile(tileChart);
                newTile.CurrentX = x;
                newTile.CurrentY = y;
                newTile.transform.position = GridSpaceToWorldSpace(x, y + holes);
                _gridArray[x, y] = newTile;
                changedTiles.Add(newTile);
            }
        }

        // The extra push keeps the count above zero until every tile has been sent off.
        var readiness = new GridReadinessManager();
        readiness.Push();
        foreach (var tile in changedTiles) {
            readiness.Push();
            bool moving = tile.SeekTo(GridSpaceToWorldSpace(tile.CurrentX, tile.CurrentY), () => {
                if (readiness.Pop()) {
                    callback(changedTiles);
                }
            });
            if (!moving) {
                readiness.Pop();
            }
        }
        if (readiness.Pop()) {
            callback(changedTiles);
        }
    }
}
