using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A chase obstacle: a stack of tiles of one type, broken by matching that type on the board, by
/// the hero in giant mode, or by running into it.
/// </summary>
public class SmashComponent : RoomComponent {

    public BlockType smashType;
    public int smashCount;
    public TilePool _tilePool;

    /// <summary>
    /// Gap between the stacked tiles, the same as the tile track's.
    /// </summary>
    public float tileSpacing = 8.7f;

    public List<BreakyTile> tiles = new List<BreakyTile>();

    /// <summary>
    /// Only records the set-up; the tiles are made in Start, so a set-up given again before then
    /// replaces the first one.
    /// </summary>
    public void InitialiseTo(TilePool pool, BlockType type, int count) {
        _tilePool = pool;
        smashType = type;
        smashCount = count;
    }

    void Start() {
        TileGenerator tileGenerator = FindObjectOfType(typeof(TileGenerator)) as TileGenerator;
        InactiveBreakyTile template = tileGenerator.GetByBreakyType(smashType);

        for (int i = 0; i < smashCount; i++) {
            BreakyTile tile = _tilePool.GetFromPool();
            tile.InitialiseForTrack(template);
            tile.transform.position = transform.position + Vector3.up * (tileSpacing * i);
            tile.transform.parent = transform;
            tiles.Add(tile);
        }
    }

    /// <summary>
    /// Running into it breaks it at once.
    /// </summary>
    public override void Activate() {
        Complete();
        BreakTiles();
    }

    /// <summary>
    /// Completes at once, so no later match picks it again, and breaks the tiles after the delay.
    /// </summary>
    public void DoBoardBreak(float delay) {
        Complete();
        StartCoroutine(BreakAfter(delay));
    }

    public void DoHulkBreak() {
        Complete();
        BreakTiles();
    }

    IEnumerator BreakAfter(float delay) {
        yield return new WaitForSeconds(delay);
        BreakTiles();
    }

    void BreakTiles() {
        foreach (BreakyTile tile in tiles) {
            tile.Break(() => { return; });
        }
        tiles.Clear();
    }
}
