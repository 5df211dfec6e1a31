/*
 * Builds rooms for the scroller and decides which component slots get a smash component. A room
 * prefab is picked at random when ShouldGenerateNewRoom allows; otherwise the previous prefab is
 * reused. Every slot goes through JustInTimeSpawn, where a grace counter forces some empty slots
 * before a spawn roll is made. Each smash takes the block type with the most potential matches on
 * the current board, and every spawn is announced through the event publisher.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmashRoomGenerator : RoomGeneratorBase
{
	public List<Room> roomPrefabs;
	
	public Room currentRoomPrefab;
	
	public SmashComponent smashComponentPrefab;
	
	public int graceGenerations = 2;
	
	/// <summary>
	/// Starting at -1, the first three slots are skipped (-1, 0, 1 each count up). After a spawn
	/// the counter resets to 0, so the next two are skipped. Failed rolls leave it at 2, so every
	/// later slot rolls.
	/// </summary>
	int currentGraceGens = -1;

	public List<BlockType> validSmashTypes;

	public EventPublisher _theEventPublisher;
	public SmashDirector _smashDirector;
	
	public TilePool _tilePool;
	public MatchHelper _matchHelper;
	
	internal void InitialiseToRank (Rank levelRank)
	{
		// A fresh list on each call, so initialising again does not duplicate types.
		validSmashTypes = new List<BlockType>();

		validSmashTypes.Add(BlockType.Sword);
		validSmashTypes.Add(BlockType.Ring);
		validSmashTypes.Add(BlockType.Key);
		validSmashTypes.Add(BlockType.Boots);
		validSmashTypes.Add(BlockType.Wood);
		validSmashTypes.Add(BlockType.Stone);
		validSmashTypes.Add(BlockType.Item);
		
		_theEventPublisher = ObjectBroker.Get().EventPublisher;
	}
	
	internal Room GetNewRoom()
	{
		if(ShouldGenerateNewRoom(8,8))
		{
			currentRoomPrefab = roomPrefabs[Random.Range(0,roomPrefabs.Count)];
		}
		
		Room toReturn = Instantiate(currentRoomPrefab) as Room;
			
		foreach(Transform location in toReturn.componentLocations)
			JustInTimeSpawn(location.position, toReturn);
		return toReturn;
	}

	public override void JustInTimeSpawn(Vector3 position, Room roomParent)
	{
		// Slots reached while the board is cascading get nothing and do not advance the grace
		// counter.
		if(_smashDirector._matchHandler.CurrentlyCascading)
			return;
		
		
		if(currentGraceGens < graceGenerations)
		{
			currentGraceGens++;
			return;
		}
		
		if(DoStatefulSpawnRoll())
		{
			currentGraceGens = 0;
			RoomComponent theComponent = CreateSmashComponent();
			
			theComponent.transform.position = position;
			theComponent.transform.parent = roomParent.transform;
			
			_theEventPublisher.FireRoomComponentSpawned(theComponent);	
		}
	}
	

	private RoomComponent CreateSmashComponent()
	{
		SmashComponent toMake = Instantiate(smashComponentPrefab) as SmashComponent;
		
		if(_smashDirector.timeInHulkRemaining > 4)
		{
			toMake.InitialiseTo(_tilePool, validSmashTypes[Random.Range(0,validSmashTypes.Count)], 3);
		}
		
		
		
		List<PotentialMatch> matches =  _matchHelper.GetPotentialMatches();
		
		Dictionary<BlockType,int> counts = new Dictionary<BlockType, int>();
		
		// Counts potential matches per block type.
		foreach(PotentialMatch match in matches)
		{
			BlockType matchType = match.activeObject.breaky.BlockType;
			
			counts[match.activeObject.breaky.BlockType] = counts.ContainsKey(matchType) ? counts[matchType] + 1 : 1;
		}
		
		// Sword is used when the board has no potential matches, or only Wild ones, because Wild
		// is skipped. Ties keep whichever type is enumerated first.
		BlockType bestType = BlockType.Sword;
		int bestCount = 0;
		foreach(KeyValuePair<BlockType,int> kvp in counts)
		{
			if(kvp.Value > bestCount)
			{
				if(kvp.Key == BlockType.Wild)
					continue;
				bestCount = kvp.Value;
				bestType = kvp.Key;
			}
		}
		
		toMake.InitialiseTo(_tilePool, bestType, 3);

		return toMake;
		
	}
}
