using System;
using UnityEngine;

/// <summary>
/// A tile that breaks when matched; carries its block type and shows its sprite.
/// </summary>
public class BreakyTile : GridObjectBehaviour {
    public BlockType BlockType;

    /// <summary>
    /// Takes name, type and sprite from the template; used for board tiles and for the goal
    /// track's tiles.
    /// </summary>
    public void InitialiseForTrack(InactiveBreakyTile template) {
        TileName = template.TileName;
        BlockType = template.BlockType;
        GetComponent<tk2dSprite>().SetSpriteTo(template.SpriteName);
    }

    /// <summary>
    /// Removes the tile from the scene and then calls onBroken.
    /// </summary>
    public void Break(Action onBroken) {
        Destroy(gameObject);
        onBroken();
    }
}
