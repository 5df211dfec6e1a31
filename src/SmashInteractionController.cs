/*
 * Keeps availableSmashes, the unhandled smash components, ordered left to right. Spawn events add
 * to it, complete events remove from it, and matching block matches or direct calls break the
 * components in it. It starts the run by sending the character home and then setting the room
 * scrolling. When the character's trigger hits a component, it reports the result to the director,
 * and block taps tick the current charge bar.
 */
using UnityEngine;
using System.Collections.Generic;

public class SmashInteractionController : InteractionControllerBase {

	public InGameCharacterBase _character;
	public ColorChrome _colorChrome;
	public SmashRoomController _smashRoomController;
	public EventPublisher _theEventPublisher;
	
	public List<SmashComponent> availableSmashes;
	
	public SmashDirector _smashDirector;
	
	public ChargeBar chargeBarPrefab;
	public ChargeBar currentChargeBar;

	/// <summary>
	/// These references are looked up in Awake so they exist before any Start, including
	/// SmashDirector's, which calls DoStartRun.
	/// </summary>
	void Awake()
	{
		_smashRoomController = ObjectBroker.Get().RoomController as SmashRoomController;
		_character = ObjectBroker.Get().InGameCharacter;
		_theEventPublisher = ObjectBroker.Get().EventPublisher;
		_smashDirector = ObjectBroker.Get().GameDirector as SmashDirector;
	}

	
	void Start ()
	{
		_colorChrome = FindObjectOfType(typeof(ColorChrome)) as ColorChrome;
		_theEventPublisher.RoomComponentSpawned += new System.EventHandler<EventArgs<RoomComponent>>(_theEventPublisher_RoomComponentSpawned);
		_theEventPublisher.RoomComponentComplete += new System.EventHandler<RoomComponentCompleteEventArgs>(_theEventPublisher_RoomComponentComplete);
		
		_theEventPublisher.BlockTapped += new System.EventHandler<EventArgs<BlockType>>(_theEventPublisher_BlockTapped);
	}

	void _theEventPublisher_BlockTapped (object sender, EventArgs<BlockType> e)
	{
		if(currentChargeBar != null)
		{
			currentChargeBar.DoChargeTick();
		}		
	}

	void _theEventPublisher_RoomComponentComplete (object sender, RoomComponentCompleteEventArgs e)
	{
		// Only smash components are tracked, so other completed components are ignored.
		SmashComponent culprint = e.ComponentCompleted as SmashComponent;
		if (culprint != null)
		{
			if(availableSmashes.Contains(culprint))
			{
				availableSmashes.Remove(culprint);
			}
		}
	}

	void _theEventPublisher_RoomComponentSpawned (object sender, EventArgs<RoomComponent> e)
    {
		SmashComponent spawnedSmash = e.TheValue as SmashComponent;
       
		if(spawnedSmash != null)
		{
			// Components already handled when spawned are never tracked.
			if(!spawnedSmash.Handled)
			{
				availableSmashes.Add(spawnedSmash);	
				// Sorted by x so index 0 is the leftmost; GetClosestSmashable relies on this.
				availableSmashes.Sort(delegate(SmashComponent lhs, SmashComponent rhs) { return lhs.transform.position.x.CompareTo(rhs.transform.position.x); });
			}
		}

    }	

	public void DoStartRun()
	{
		// CharAtHomePosition is handed over as the callback, so Progress runs only once the
		// character reaches home.
		_character.RunToHomePosition(CharAtHomePosition);
	}
	
	
	void CharAtHomePosition()
	{

	  Progress();
	
	}
	
	/// <summary>
	/// Snaps the character to home, starts the walk and the room scroll, and sets moving.
	/// SmashDirector reads moving to count timeMoving and to shift the room by only a third.
	/// </summary>
	void Progress ()
	{
		this._colorChrome.SetProgress();
		this._smashRoomController.MoveUp();
		
		_character.transform.position = _character.homePosition;
		
		_character.SetAnimation(AnimationToPoint.Walk, false);
		
		moving = true;	
	}

	/// <summary>
	/// Breaks only the first component in list order, which is the leftmost, whose type equals the
	/// matched block. The component stays in the list until a RoomComponentComplete event for it
	/// arrives.
	/// </summary>
	public override void  NotifyMatch (BlockType blockType, int count, MatchSource source)
	{
		foreach(SmashComponent smash in availableSmashes)
		{
			if(smash.smashType == blockType)
			{
				_smashDirector.NotifySmashSuccess();
				smash.DoBoardBreak(1.0f);
				break;
			}
		}
	}
	
	
	/// <summary>
	/// Ignores non-smash and already-handled components. In hulk mode the component breaks and the
	/// player loses no progress. Otherwise the component is activated and the director takes 10
	/// progress off the player.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		RoomComponent component = other.GetComponent<RoomComponent>();

		if((component) && (!component.Handled))
		{
			if(component is SmashComponent)
			{
				if(_smashDirector.timeInHulkRemaining > 0)
				{
					(component as SmashComponent).DoHulkBreak();
					return;
				}
				
				component.Activate();
				_smashDirector.NotifyCollisionSmash((component as SmashComponent).smashType);
			}
		}
	}

	/// <summary>
	/// Returns null when nothing is available.
	/// </summary>
	internal SmashComponent GetClosestSmashable ()
	{
		if(availableSmashes.Count == 0)
		{
			return null;
		}
		
		return availableSmashes[0];
	}
	
	/// <summary>
	/// Ignores null and components not in the list, so calling again for the same component does
	/// nothing. Otherwise the component is removed at once, without waiting for its complete event.
	/// </summary>
	public void SmashThisComponent(SmashComponent smash)
	{
		if(smash == null)
		{
			return;
		}	
		
		if(!availableSmashes.Contains(smash))
		{
			return;
		}
		
		
		smash.DoBoardBreak(1f);
		availableSmashes.Remove(smash);
	}
	
	internal bool HasNoChargeBar ()
	{
		return currentChargeBar == null;
	}

	/// <summary>
	/// The new bar takes over currentChargeBar, so block taps now tick it. It is initialised to the
	/// given tile type and slides to Locator.ChargeBarPosition over half a second.
	/// </summary>
	internal void SpawnChargeBar (Vector3 pos, InactiveBreakyTile breakyType)
	{
		currentChargeBar = Instantiate(chargeBarPrefab,pos,Quaternion.identity) as ChargeBar;
		
		currentChargeBar.InitialiseTo(breakyType);
		
		iTween.MoveTo(currentChargeBar.gameObject, iTween.Hash(
			"position", Locator.ChargeBarPosition(),
			"time", 0.5f
			));
	}
}
