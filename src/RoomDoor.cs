using UnityEngine;

/// <summary>
/// A room's door; when finished it opens out of the way.
/// </summary>
public class RoomDoor : MonoBehaviour {

    public tk2dSprite shroudSprite;

    public void DoFinish() {
        gameObject.active = false;
    }
}
