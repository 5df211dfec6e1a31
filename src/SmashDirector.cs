/*
 * Runs the endless smash run. Start loads the level and board, wires up the filter, inventory,
 * room controller and character, then starts the run. Each frame Update raises room speed with
 * elapsed time, moves the player and chaser along a shared progress scale, turns both into world
 * positions between startPos and endPos, and updates the score from distance travelled. The
 * player's progress is held near 70; once it passes 70 the run counts as a rush and the chaser
 * falls back instead. Food boosts, collisions and zombie hits change progress, and hulk mode is a
 * countdown that DoHulkMode extends and Update runs down to ExitHulkMode.
 */
using UnityEngine;

public class SmashDirector : GameDirectorBase 
{	
	public ChaseIndicator _chaseIndicator;
	
	public TileGenerator tileGenerator;
	public StandardMatchHandler _matchHandler;
	public LevelLoader _levelLoader;
	public BoardLoader _boardLoader;
	public BattlefieldFilter filter;

	
	public int currentSmashes = 3;
	
	public Level thisLevel;

	public InventoryController _theInventoryController;
	public SmashInteractionController _smashInteractionController;
	public SmashRoomController _smashRoomController;
	public SmashInGameCharacter _smashInGameCharacter;
	public MatchHelper _matchHelper;
	
	public Vector3 ZeroSmashPosition;
	public Vector3 IncrementPerSmash;
	
	/// <summary>
	/// The two track ends passed with a progress value to GetCharacterPosition to place the
	/// character, the chaser and ForwardNotifier.
	/// </summary>
	public Vector3 startPos;
	public Vector3 endPos;
	
	/// <summary>
	/// Player's place on the track. Update adds 1.5 per second while it is at or below 70,
	/// BoostTime adds matchCount/5 capped at 70, and each collision takes off 10.
	/// </summary>
	public float playerProgress = 15f;
	/// <summary>
	/// Chaser's place on the same scale. It gains 0.6 per second while the player is at or below 70
	/// and loses 1 per second while rushing. Below zero it drives the "-Nm" behind text.
	/// </summary>
	public float zombieProgress = 5f;
	
	public GameObject ZombieChaser;
	public tk2dTextMesh behindText;
	
	public GameObject SpeedParticlesPrefab;
	public GameObject CurrentSpeedParticles;

	public tk2dTextMesh RushTextPrefab;
	public tk2dTextMesh CurrentRushText;
	/// <summary>
	/// Grows by roomSpeed/5 per second, so 7.2 per second at the starting speed of 36. Its rounded
	/// value is the score.
	/// </summary>
	public float metresTravelled;
	float roomSpeed;
	public EventPublisher _theEventPublisher;
	public ScoreCounter scoreCounter;
	
	/// <summary>
	/// Seconds of hulk mode left; zero means hulk mode is off. SmashInteractionController and
	/// SmashRoomGenerator read it.
	/// </summary>
	public float timeInHulkRemaining;
	
	public GameObject ForwardNotifier;
	
	/// <summary>
	/// Order matters here. The level must exist before the board is built and before its rank is
	/// copied out. The room controller's rank must be set before Initialise, which builds the first
	/// rooms for that rank.
	/// </summary>
	void Start() 
	{
		tileGenerator.TileMinSpeed = 0.15f;
		tileGenerator.TileMaxSpeed = 0.25f;
		
		thisLevel = _levelLoader.GetLevel(tileGenerator);
		
		_boardLoader.GenerateStartBoard(thisLevel);
		
		_matchHelper.GetPotentialMatches();
		
		_theInventoryController = FindObjectOfType(typeof(InventoryController)) as InventoryController;
		
		_smashInGameCharacter = ObjectBroker.Get().InGameCharacter as SmashInGameCharacter;
		_smashRoomController = ObjectBroker.Get().RoomController as SmashRoomController;
		
		_smashInteractionController = ObjectBroker.Get().InteractionController as SmashInteractionController;
		
		_theEventPublisher = ObjectBroker.Get().EventPublisher;
		
		_theEventPublisher.FoodEaten += _theEventPublisher_FoodEaten;
		
		filter = FindObjectOfType(typeof(BattlefieldFilter)) as BattlefieldFilter;
		
		filter.Init();
		
		filter.battlefieldRank = thisLevel.levelRank;
		_theInventoryController.levelRank = thisLevel.levelRank;
		_smashRoomController.levelRank = thisLevel.levelRank;
		
		_smashRoomController.Initialise();
		
		// Sets the character's home at the starting progress of 15 without moving it; DoStartRun
		// then runs the character to that spot.
		_smashInGameCharacter.SetHomePositionNoMove(this.GetCharacterPosition(playerProgress,startPos,endPos));
		
		_smashInteractionController.DoStartRun();
		
		_matchHandler.DoStickyFriction = false;
		
		// Starting speed only; Update recomputes it every frame from TotalTimeSpent.
		roomSpeed = 36.0f;
		_smashRoomController.SetSpeed(roomSpeed);
		
		_theInventoryController.suspendRolling = true;
		
		// Marks progress 70, where Update switches between normal running and rushing.
		ForwardNotifier.transform.position = this.GetCharacterPosition(70f,startPos,endPos);
	}

	void _theEventPublisher_FoodEaten (object sender, EventArgs<FoodEffect> e)
	{
		BoostTime(e.TheValue.EnergyBoost, true);
	}
	
	/// <summary>
	/// Uses float division, so a boost of 7 gives 1.4 progress. While rushing, the player's
	/// progress is left alone and the chaser is pushed back by that amount. Otherwise the player
	/// moves forward but is capped at 70.
	/// </summary>
	public override void BoostTime(int matchCount, bool characterShift)
	{
		float VerticalMove = matchCount / 5.0f;
		
		if((playerProgress) > 70)
		{
			zombieProgress -= VerticalMove;
		}
		else
		{
			playerProgress = Mathf.Min(playerProgress + VerticalMove,70f);
		}
	}
	
	public override void HandleMatches(MatchSet matches, MatchSource source = MatchSource.BoardMovement)
	{

		_matchHandler.HandleMatches(matches, source);
	}
	
	
	bool zombieJuiceStarted = false;
	bool zombieJuiceComplete = false;
	
	bool tempHack = false;
	
	float timeRushing;
	
	void Update()
	{
		// Sits before the pause and start checks. Once TotalTimeSpent passes 1 second, DoHulkMode
		// runs a single time, and the flag stops it from running again.
		if((TotalTimeSpent > 1) && !tempHack)
		{
			tempHack = true;
			DoHulkMode();
		}
		
		// While paused, nothing below advances.
		if(Time.timeScale == 0)
			return;
		
		if(!_smashInGameCharacter.HasOfficiallyStarted)
			return;
		
		// TotalTimeSpent only grows after the character has started and while the game is
		// unpaused.
		TotalTimeSpent += Time.deltaTime;
		
		if(_smashInteractionController.moving)
		{
			if(!levelComplete)
			{
				timeMoving += Time.deltaTime;
			}
			
		}
		
		// Speed rises by 1 every 12 seconds: after 60 seconds it is 36 + 5 = 41.
		roomSpeed = 36.0f + (TotalTimeSpent/12.0f);
		_smashRoomController.SetSpeed(roomSpeed);
		
		if(_smashInGameCharacter.HasOfficiallyStarted)
		{
			// The chaser's entry tween starts once, on the first running frame.
			if(!zombieJuiceStarted)
			{
				DoZombieJuice();
			}
			
			timeSincePlayerStart += Time.deltaTime;
			
			// After the level completes, progress, visuals, score and the hulk countdown stop, but
			// speed and the timers above still update.
			if(levelComplete)
				return;
			
			Vector3 calculatedPosition = Helpers.RoundPlacementFour(this.GetCharacterPosition(this.playerProgress,startPos,endPos));
			// Gap between where progress places the character and its current home. The room is
			// shifted by the full gap when not moving, and by a third of it while moving.
			Vector3 offsetFromCharacterHome = calculatedPosition - _smashInGameCharacter.homePosition;
			
			if(!_smashInteractionController.moving)
			{
				
				_smashRoomController.roomParent.Translate(offsetFromCharacterHome);
			}
			else
			{
				_smashRoomController.roomParent.Translate(offsetFromCharacterHome / 3);
			}

		}
		
		// Just above 70 the player is rushing. Because the player only gains progress while at or
		// below 70, progress can exceed 70 by at most one frame's 1.5 * deltaTime.
		if(playerProgress > 70)
		{
			timeRushing += Time.deltaTime;
			zombieProgress -= 1 * Time.deltaTime;
		}
		else
		{
			timeRushing = 0;
			zombieProgress += 0.6f  * Time.deltaTime;
			playerProgress += 1.5f * Time.deltaTime;
		}
		
		SetBehindVis();
		SetRushVis();
		
		if(zombieProgress < 0)
		{
			// Shown as a rounded positive distance, so a zombieProgress of -4.6 reads "-5m".
			behindText.SetText("-" + Mathf.RoundToInt(zombieProgress * -1) + "m");
		}
		
		// iTween moves the chaser until the entry tween completes; from then on Update places it
		// from zombieProgress every frame.
		if(zombieJuiceComplete)
		{
			ZombieChaser.transform.position = Helpers.RoundPlacementFour(this.GetCharacterPosition(zombieProgress,startPos + Vector3.left * 2.25f,endPos));
		}

		_smashInGameCharacter.SetHomePosition(Helpers.RoundPlacementFour(this.GetCharacterPosition(playerProgress, startPos, endPos)));
		
		// Distance uses this frame's roomSpeed, so the score rate climbs along with speed.
		metresTravelled += Time.deltaTime * (roomSpeed / 5.0f);
		
		scoreCounter.UpdateScore((Mathf.RoundToInt(metresTravelled)));
		
		// Clamping at zero lets the exact-zero test fire ExitHulkMode once, on the frame the time
		// runs out.
		if(timeInHulkRemaining > 0)
		{
			timeInHulkRemaining = Mathf.Max(timeInHulkRemaining - Time.deltaTime, 0f);
			if(timeInHulkRemaining == 0)
			{
				ExitHulkMode();
			}
		}
		
		
	}



	/// <summary>
	/// Slides the chaser over 0.8 seconds to 3 progress units behind its current value. iTween then
	/// calls ZombieDone by name on this object, which hands positioning back to Update.
	/// </summary>
	private void DoZombieJuice()
	{
		zombieJuiceStarted = true;
		
		iTween.MoveTo(ZombieChaser.gameObject,
                  iTween.Hash("position", this.GetCharacterPosition(zombieProgress - 3,startPos,endPos),  "time", .8f, 
                  "oncomplete","ZombieDone","oncompletetarget",this.gameObject,
                  "easetype", iTween.EaseType.linear
                    )
                  );
	}

	void ZombieDone()
	{
		zombieJuiceComplete = true;
	}

	/// <summary>
	/// Creates the speed particles and rush text once per rush and updates the seconds shown every
	/// frame; a constant screen shake starts with the text. When the rush ends, the particles are
	/// destroyed, the text is tinted and given bounce and fade components, and the shake stops.
	/// </summary>
	void SetRushVis()
	{
		if(timeRushing > 0)
		{
			if(CurrentSpeedParticles == null)
			{
				CurrentSpeedParticles = Instantiate(SpeedParticlesPrefab, GetSpeedParticlesPos(), Quaternion.identity) as GameObject;
			}
			
			if(CurrentRushText == null)
			{
				CurrentRushText = Instantiate(RushTextPrefab,GetRushTextPos(),Quaternion.identity) as tk2dTextMesh;
				
				FindObjectOfType<ShakeController>().RequestConstantShake(Vector3.up,3,0.2f);
				
			}
			
			// 2.6 seconds of rushing shows "Rush! 3s".
			int renderTime = Mathf.RoundToInt(timeRushing);
			
			CurrentRushText.SetText("Rush! " + renderTime + "s");
		}
		else
		{
			if(CurrentSpeedParticles != null)
			{
				Destroy(CurrentSpeedParticles);
			}
			
			if(CurrentRushText != null)
			{
				CurrentRushText.color = new Color(1f,0.3f,0.3f);
				CurrentRushText.color2 = new Color(1f,0.3f,0.3f);
				
				Bouncedown bd = CurrentRushText.gameObject.AddComponent<Bouncedown>();
				bd.timeToApex = 0.2f;
				bd.distanceUp = 2f;
				bd.timeToBottom = 0.8f;
				
				FadeText ft = CurrentRushText.gameObject.AddComponent<FadeText>();
				ft.fadeFrom = 1f;
				ft.fadeTo = 0f;
				ft.fadeDuration = 1f;
				
				
				
				// Dropping the reference means this method never touches the old text again, and
				// the next rush creates a new one.
				CurrentRushText = null;
				
				FindObjectOfType<ShakeController>().StopConstantShake();
			}
		}
	}
	
	Vector3 GetSpeedParticlesPos()
	{
		return new Vector3(65.14599f,62.47812f,-6.99325f);
	}
	
	Vector3 GetRushTextPos()
	{
		return new Vector3(0,71,-12);
	}

	/// <summary>
	/// Shows the behind text only while zombieProgress is negative. At exactly zero neither branch
	/// runs, so visibility stays as it was.
	/// </summary>
	void SetBehindVis()
	{
		if(zombieProgress < 0)
		{
			if(!behindText.gameObject.active)
			{
				behindText.gameObject.active = true;
			}
		}
		
		if(zombieProgress > 0)
		{
			if(behindText.gameObject.active)
			{
				behindText.gameObject.active = false;
			}
		}
	}
	
	/// <summary>
	/// Called when the character hits a smash component outside hulk mode. Taking off 10 always
	/// pulls a rushing player back below 70.
	/// </summary>
	internal void NotifyCollisionSmash (BlockType collided)
	{
		playerProgress -= 10.0f;
	}

	void DoDeath(BlockType collided)
	{
	}
	

	internal void NotifySmashSuccess ()
	{
	}

	internal void HitZombie ()
	{
		zombieProgress -= 5.0f;
	}
	
	/// <summary>
	/// Each call adds 15 seconds. The grow tween only plays when hulk mode was not already running,
	/// so repeated calls add time without replaying it.
	/// </summary>
	internal void DoHulkMode ()
	{
		if(timeInHulkRemaining == 0)
			_smashInGameCharacter.DoHulkTween();
		
		timeInHulkRemaining += 15.0f;
	}
	
	void ExitHulkMode()
	{
		_smashInGameCharacter.ExitHulkMode();
	}
}
