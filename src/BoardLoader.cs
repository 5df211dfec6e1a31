using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Fills the grid at the start of a level and gives it the chart its refills roll from.
/// </summary>
public class BoardLoader : MonoBehaviour {
    public TheGrid _theGrid;
    public TileGenerator _tileGenerator;

    /// <summary>
    /// Band widths of the tile chart: each standard type gets the same share, wild tiles a small
    /// one.
    /// </summary>
    public float standardTileWeight = 10f;
    public float wildTileWeight = 2f;

    /// <summary>
    /// Fills the board row by row from the bottom. A rolled tile that would complete a run of
    /// three is rolled again, so the board starts without matches. Scripted tiles from the
    /// generator's tileList are placed as they come.
    /// </summary>
    public void GenerateStartBoard(Level level) {
        _theGrid.tileChart = CreateTileChart();

        for (int y = 0; y < _theGrid.YSize; y++) {
            for (int x = 0; x < _theGrid.XSize; x++) {
                GridObject tile;
                if (_tileGenerator.tileList.Length > 0) {
                    tile = _tileGenerator.CreateNewTile(_theGrid.tileChart);
                } else {
                    var template = _tileGenerator.RollGridObjectByChart(_theGrid.tileChart);
                    while (CompletesRun(template, x, y)) {
                        template = _tileGenerator.RollGridObjectByChart(_theGrid.tileChart);
                    }
                    tile = _tileGenerator.CreateNewTile(template);
                }
                _theGrid.PlaceTile(tile, x, y);
            }
        }
    }

    /// <summary>
    /// Fills the board row by row from the bottom with the generator's tileList, which the
    /// PuzzleDirector sets first; the chart takes over when the list runs out.
    /// </summary>
    public void GeneratePuzzleBoard() {
        _theGrid.tileChart = CreateTileChart();

        for (int y = 0; y < _theGrid.YSize; y++) {
            for (int x = 0; x < _theGrid.XSize; x++) {
                _theGrid.PlaceTile(_tileGenerator.CreateNewTile(_theGrid.tileChart), x, y);
            }
        }
    }

    /// <summary>
    /// Keys are cumulative upper bounds in ascending order, as RollGridObjectByChart needs.
    /// </summary>
    private Dictionary<float, InactiveGridObject> CreateTileChart() {
        var chart = new Dictionary<float, InactiveGridObject>();
        float upperBound = 0f;
        foreach (var blockType in Helpers.GetStandardBlockTypes()) {
            upperBound += standardTileWeight;
            chart[upperBound] = _tileGenerator.GetByBreakyType(blockType);
        }
        upperBound += wildTileWeight;
        chart[upperBound] = _tileGenerator.GetByBreakyType(BlockType.Wild);
        return chart;
    }

    /// <summary>
    /// True when the tile and the two placed cells to its left, or the two below it, would match:
    /// their non-wild types are all the same. A wild beside or on a wild counts too, since any
    /// tile after two wilds would complete a run and no roll could place it.
    /// </summary>
    private bool CompletesRun(InactiveGridObject template, int x, int y) {
        var type = ((InactiveBreakyTile)template).BlockType;
        if (type == BlockType.Wild && ((x >= 1 && _theGrid.GetGridItemAt(x - 1, y).breaky.BlockType == BlockType.Wild)
                || (y >= 1 && _theGrid.GetGridItemAt(x, y - 1).breaky.BlockType == BlockType.Wild))) {
            return true;
        }
        if (x >= 2 && AllMatch(type, _theGrid.GetGridItemAt(x - 1, y), _theGrid.GetGridItemAt(x - 2, y))) {
            return true;
        }
        if (y >= 2 && AllMatch(type, _theGrid.GetGridItemAt(x, y - 1), _theGrid.GetGridItemAt(x, y - 2))) {
            return true;
        }
        return false;
    }

    private bool AllMatch(BlockType type, GridObject first, GridObject second) {
        var types = new List<BlockType> { type, first.breaky.BlockType, second.breaky.BlockType };
        if (types.Contains(BlockType.Null)) {
            return false;
        }
        types.RemoveAll(t => t == BlockType.Wild);
        return types.Distinct().Count() <= 1;
    }
}
