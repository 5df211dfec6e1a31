using UnityEngine;

/// <summary>
/// Base of the controllers that turn board matches into actions in the room.
/// </summary>
public abstract class InteractionControllerBase : MonoBehaviour {

    /// <summary>
    /// True while the hero is on the move through the rooms.
    /// </summary>
    public bool moving;

    public abstract void NotifyMatch(BlockType blockType, int count, MatchSource source);
}
