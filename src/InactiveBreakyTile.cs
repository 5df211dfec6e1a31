using System;
using UnityEngine;

/// <summary>
/// Data template of a breaky tile: its name, block type and sprite. The wild and null tiles must be
/// named "WildBreaky" and "NullBreaky", because MatchHelper compares tile names.
/// </summary>
public class InactiveBreakyTile : InactiveGridObject {
    public string TileName;
    public BlockType BlockType;
    public string SpriteName;

    public override Type ActiveItemType {
        get {
            return typeof(BreakyTile);
        }
    }

    /// <summary>
    /// The prefab must carry a GridObject, a BreakyTile and a tk2dSprite; the two grid components
    /// are linked to each other here.
    /// </summary>
    public override GameObject CreateActive(GameObject prefab, EventPublisher publisher) {
        GameObject newObject = (GameObject)Instantiate(prefab);
        GridObject gridObject = newObject.GetComponent<GridObject>();
        BreakyTile breaky = newObject.GetComponent<BreakyTile>();

        breaky.InitialiseForTrack(this);
        breaky.Griddy = gridObject;
        gridObject.breaky = breaky;
        gridObject._gridObjectClassID = TileName;

        return newObject;
    }

    public static InactiveBreakyTile Create(string tileName, BlockType blockType, string spriteName) {
        InactiveBreakyTile tile = ScriptableObject.CreateInstance<InactiveBreakyTile>();
        tile.TileName = tileName;
        tile.BlockType = blockType;
        tile.SpriteName = spriteName;
        return tile;
    }
}
