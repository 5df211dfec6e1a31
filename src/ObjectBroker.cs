/*
 * Acts as a scene-wide locator. Get finds the one ObjectBroker in the scene and caches it in the
 * static instance, and each property returns a shared component. Most properties search with
 * FindObjectOfType the first time they are read and keep the result in the backing field, so a
 * field assigned in the inspector skips the search. FlashPool and TilePool never search and return
 * only what was assigned. LevelCompleteNotification and TutorialPayload choose the portrait or
 * wide variant by Locator.Portrait on every read.
 */
using UnityEngine;

public class ObjectBroker : MonoBehaviour {

	public tk2dFontData FourteenBorder;
	public tk2dFontData FourteenBorderCollected;
	public tk2dFontData NexusFont;
	public tk2dFontData DroidFont;
	public tk2dFontData TegraFont;
	public tk2dFontData NineSixty;

	/// <summary>
	/// Cached by Get. If the broker is destroyed, Unity's null comparison treats this field as
	/// null, and the next Get searches again.
	/// </summary>
	public static ObjectBroker instance;

	public GameDirector _StandardGameDirectorOnlyCallIfYouAreSure;
	public GameDirectorBase _gameDirector;

	public BattlefieldFilter _battlefieldFilter;

	public InGameCharacterBase _theCharacter;

	public ShakeController _theShakeController;



	public FlashPool _flashPool;
	public TilePool _tilePool;


	public EventPublisher _eventPublisher;

	public Player _thePlayer;

	public Database _database;

	/// <summary>
	/// This field is private and not serialised, so RoomController always fills it by searching on
	/// its first read.
	/// </summary>
	RoomControllerBase _roomController;

	public InventoryController _inventoryController;
	public InteractionControllerBase _interactionController;

	public InGameCharacterBase _inGameCharacter;
	public ItemEffectProcessorBase _itemEffectProcessor;

	public LevelCompleteNotification _levelCompleteNotification;
	public LevelCompleteNotification _wideLevelCompleteNotification;

	public TutorialPayload _tutorialPayload;
	public TutorialPayload _wideTutorialPayload;

	public GameDirector StandardGameDirectorOnlyCallIfYouAreSure {
		get {

			// This is the lookup pattern the lazy properties share: a null or destroyed field
			// triggers a search. If no such object exists, the property returns null and searches
			// again on the next read.
			if (_StandardGameDirectorOnlyCallIfYouAreSure == null) {
				_StandardGameDirectorOnlyCallIfYouAreSure = this.FindObjectOfType<GameDirector>();
			}
			return _StandardGameDirectorOnlyCallIfYouAreSure;
		}
	}

	public GameDirectorBase GameDirector {
		get {
			if (_gameDirector == null) {
				_gameDirector = this.FindObjectOfType<GameDirectorBase>();
			}
			return _gameDirector;
		}
	}

	public BattlefieldFilter BattlefieldFilter {
		get {
			if (_battlefieldFilter == null) {
				_battlefieldFilter = this.FindObjectOfType<BattlefieldFilter>();
			}
			return _battlefieldFilter;
		}
	}

	/// <summary>
	/// TheCharacter and InGameCharacter both resolve InGameCharacterBase but cache into separate
	/// fields, so assigning one of them does not set the other.
	/// </summary>
	public InGameCharacterBase TheCharacter {
		get {
			if (_theCharacter == null) {
				_theCharacter = this.FindObjectOfType<InGameCharacterBase>();
			}
			return _theCharacter;
		}
	}

	public ShakeController ShakeController {
		get {
			if (_theShakeController == null) {
				_theShakeController = this.FindObjectOfType<ShakeController>();
			}
			return _theShakeController;
		}
	}

	/// <summary>
	/// There is no fallback search: this returns null unless _flashPool is assigned, and TilePool
	/// works the same way.
	/// </summary>
	public FlashPool FlashPool {
		get {
			return _flashPool;
		}
	}

	public TilePool TilePool {
		get {
			return _tilePool;
		}
	}

	public EventPublisher EventPublisher {
		get {
			if (_eventPublisher == null) {
				_eventPublisher = this.FindObjectOfType<EventPublisher>();
			}
			return _eventPublisher;
		}
	}

	public Player ThePlayer {
		get {
			if (_thePlayer == null) {
				_thePlayer = this.FindObjectOfType<Player>();
			}
			return _thePlayer;
		}
	}

	public Database Database {
		get {
			if (_database == null) {
				_database = this.FindObjectOfType<Database>();
			}
			return _database;
		}
	}

	public RoomControllerBase RoomController {
		get {
			if (_roomController == null) {
				_roomController = this.FindObjectOfType<RoomControllerBase>();
			}
			return _roomController;
		}
	}

	public InventoryController InventoryController {
		get {
			if (_inventoryController == null) {
				_inventoryController = this.FindObjectOfType<InventoryController>();
			}
			return _inventoryController;
		}
	}

	public InteractionControllerBase InteractionController {
		get {
			if (_interactionController == null) {
				_interactionController = this.FindObjectOfType<InteractionControllerBase>();
			}
			return _interactionController;
		}
	}

	public InGameCharacterBase InGameCharacter {
		get {
			if (_inGameCharacter == null) {
				_inGameCharacter = this.FindObjectOfType<InGameCharacterBase>();
			}
			return _inGameCharacter;
		}
	}

	public ItemEffectProcessorBase ItemEffectProcessor {
		get {
			if (_itemEffectProcessor == null) {
				_itemEffectProcessor = this.FindObjectOfType<ItemEffectProcessorBase>();
			}
			return _itemEffectProcessor;
		}
	}

	public LevelCompleteNotification LevelCompleteNotification
	{
		get {
			// The variant is chosen on every read, so a change to Locator.Portrait switches what
			// is returned without any re-caching.
			return Locator.Portrait ? _levelCompleteNotification : _wideLevelCompleteNotification;
		}
	}


	public TutorialPayload TutorialPayload
	{
		get
		{
			return Locator.Portrait ? _tutorialPayload : _wideTutorialPayload;
		}
	}

	public static ObjectBroker Get() {
		if (instance == null) {
			instance = (ObjectBroker)FindObjectOfType(typeof(ObjectBroker));
		}
		return instance;
	}
}
