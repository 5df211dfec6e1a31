/*
 * Scrolls a chain of three generated rooms leftward under roomParent: the active room, the next
 * one and the one after. Initialise builds the chain after levelRank is set and places the start
 * door. MoveUp starts the scroll and SetSpeed sets its rate. When the chain advances, the old
 * active room is held as pending until it is far enough left to destroy.
 */
using UnityEngine;

public class SmashRoomController : RoomControllerBase {

	public SmashRoomGenerator _generator;
	bool moving;
	
	bool forcemove;
	
	/// <summary>
	/// SmashDirector sets this every frame. Rooms move movementSpeed * 1.5 units per second, so 54
	/// at the starting speed of 36.
	/// </summary>
	float movementSpeed = 1.0f;
	
	public override void Initialise()
	{
		// The generator must be set to the rank before the first room is requested.
		_generator.InitialiseToRank(this.levelRank);
	
		_activeRoom = _generator.GetNewRoom();
		_activeRoom.transform.position = roomParent.transform.position;
		
		PlaceAndActivateStartDoor(1.0f, _activeRoom.doorLocation.position,_activeRoom.transform);
		
		_nextRoom = _generator.GetNewRoom();
		_nextPlusOneRoom = _generator.GetNewRoom();
		
		SetRoomPositions();
	}
	
	void Update()
	{
		if(moving || forcemove)
		{
			roomParent.transform.Translate(Vector3.left * (movementSpeed * Time.deltaTime *1.0f) * 1.5f);
			
			// Past x -128 the rooms shift one slot and a new room is added at the end; the old one
			// is destroyed only after it reaches x below -228.
			if(_activeRoom.transform.position.x < -128)
			{
				_pendingDestroyRoom = _activeRoom;
				_activeRoom = _nextRoom;
				_nextRoom = _nextPlusOneRoom;
				_nextPlusOneRoom = _generator.GetNewRoom();
				
				SetRoomPositions();
			}
			
			if(_pendingDestroyRoom != null)
			{
				if(_pendingDestroyRoom.transform.position.x < -228)
				{
					Destroy(_pendingDestroyRoom.gameObject);
					_pendingDestroyRoom = null;
				}
			}
		}
	}
	
	public override void MoveUp()
	{
		moving = true;
	}
	
	public override void StopMoving()
	{
		moving = false;
	}
	
	public override void GenerateRankUpRoom (Rank nextRank)
	{
	}

	/// <summary>
	/// These base-class stage hooks do nothing in the smash mode.
	/// </summary>
	public override void DoLevelEnd ()
	{
		return;
	}
	
	public override void StopLevelEndScroll ()
	{
		return;
	}
	
	public override void DoSecondStage ()
	{
		return;
	}
	
	public override void DoFirstStage ()
	{
		return;
	}

	internal void NotifySuccess ()
	{
		
	}

	internal void NotifyFail ()
	{
	
	}

	internal void SetSpeed (float currentPlayerSpeed)
	{
		movementSpeed = currentPlayerSpeed;
	}
	
	
}
