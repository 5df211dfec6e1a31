/*
 * Base class for room controllers. Subclasses supply the stage, movement and level-end behaviour.
 * This class lays out the active room and the two rooms ahead of it, and spawns a start door that
 * opens itself after a delay.
 */
using System.Collections;
using UnityEngine;

public abstract class RoomControllerBase : MonoBehaviour {


    public Room _activeRoom;
    public Room _nextRoom;
    public Room _nextPlusOneRoom;

    public RoomDoor roomDoorPrefab;
    public RoomDoor startDoor;

    public Rank levelRank;

    public Transform roomParent;

    public Room _pendingDestroyRoom;

    public abstract void Initialise();

    public void PlaceAndActivateStartDoor(float timeToStart, Vector3 doorPosition, Transform toParent) {
        startDoor = (RoomDoor)Instantiate(roomDoorPrefab);
        // The door is placed 8 units right of the given position and 3 units deeper. Its collider
        // is off and its shroud hidden so it cannot be tapped, and the coroutine opens it after
        // the delay.
        startDoor.transform.position = doorPosition + new Vector3(8f, 0f, 3f);
        startDoor.collider.enabled = false;
        startDoor.shroudSprite.gameObject.active = false;

        startDoor.transform.parent = toParent;

        StartCoroutine(AutoOpenDoor(timeToStart));
    }

    private IEnumerator AutoOpenDoor(float timeToStart) {
        yield return new WaitForSeconds(timeToStart);

        startDoor.DoFinish();
    }

    public void SetRoomPositions() {
        var size = _activeRoom.GetSize();

        _activeRoom.transform.parent = roomParent;
        // Rooms sit two sizes apart on x. With Room.GetSize at 64.16666, the next two rooms are
        // about 128.3 and 256.7 units past the active room, on the room layer.
        _nextRoom.transform.position = new Vector3(_activeRoom.transform.position.x + size * 2, _activeRoom.transform.position.y, LayerHelp.RoomLayer);
        _nextRoom.transform.parent = roomParent;

        _nextPlusOneRoom.transform.position = new Vector3(_activeRoom.transform.position.x + size * 4, _activeRoom.transform.position.y, LayerHelp.RoomLayer);
        _nextPlusOneRoom.transform.parent = roomParent;
    }

    public abstract void MoveUp();

    public abstract void StopMoving();

    public abstract void GenerateRankUpRoom(Rank nextRank);

    public abstract void DoLevelEnd();
    public abstract void StopLevelEndScroll();

    public abstract void DoSecondStage();

    public abstract void DoFirstStage();
}
