// The dungeon run, testbed, and the puzzle board, as the host's scene loader builds them. The board
// is 7 by 7 cells of 10 units around the origin; the chase runs above it.
using UnityEngine;

public static partial class Scenes
{
    static void Testbed()
    {
        // Common must run first: it creates the ObjectBroker found on the next line and the
        // EventPublisher that Board looks up for its tile generator.
        Common();
        ObjectBroker broker = Object.FindObjectOfType<ObjectBroker>();
        EventPublisher publisher = broker.EventPublisher;
        BoardLoader boardLoader = Board();
        TheGrid grid = boardLoader._theGrid;

        MatchHelper matchHelper = Add<MatchHelper>(Obj("MatchHelper", null, 0f, 0f));
        matchHelper._gridToManiplate = grid;
        // The potential-match highlight is an inactive template, so the helper can copy it when it
        // shows a match.
        matchHelper.potentialMatchVisPrefab = Add<PotentialMatchVis>(Engine.Prefab("PotentialMatchVis"));

        ObjectPool pool = Add<ObjectPool>(Obj("ObjectPool", null, 0f, 0f));
        pool.oneFacePrefab = SpritePrefab("MatchEnd");
        pool.twoFacePrefab = SpritePrefab("MatchMiddle");
        // Both link templates are sprite prefabs with InBetweenVis added; the pool and the match
        // visual below share these same two objects.
        pool.horizontalInbetweenVisPrefab = Add<InBetweenVis>(SpritePrefab("MatchLinkAcross").gameObject);
        pool.verticalInbetweenVisPrefab = Add<InBetweenVis>(SpritePrefab("MatchLinkUp").gameObject);
        MatchVis matchVis = Add<MatchVis>(Engine.Prefab("MatchVis"));
        // The horizontal link fills the horizontal slot and the vertical link the general one, so
        // the visual and the pool draw the same art.
        matchVis.horizontalInbetweenPrefab = pool.horizontalInbetweenVisPrefab;
        matchVis.inbetweenPrefab = pool.verticalInbetweenVisPrefab;
        // A template only: BoardInputManager instantiates a fresh scroller from it for each drag
        // and destroys it when the line snaps or slides home.
        AlternateScroller scroller = Add<AlternateScroller>(Engine.Prefab("AlternateScroller"));
        scroller.lineScollerMobPrefab = SpritePrefab("LineBuffer");
        scroller._matchVisPrefab = matchVis;

        // The broker keeps this controller, and Chase hands the same one to the hero character.
        broker._theShakeController = Add<ShakeController>(Obj("ShakeController", null, 0f, 0f));
        Jukebox jukebox = Add<Jukebox>(Obj("Jukebox", null, 0f, 0f));
        jukebox.oneShotSource = Add<AudioSource>(Obj("Sounds", jukebox.transform, 0f, 0f));
        jukebox.tileClick = Clip("TileClick");
        jukebox.powerupSuccess = Clip("PowerupSuccess");
        jukebox.powerupFail = Clip("PowerupFail");
        // Adds five match clips, Match1 to Match5, to the jukebox's existing list.
        for (int i = 1; i <= 5; i++) {
            jukebox.matchSounds.Add(Clip("Match" + i));
        }

        // One score tracker is shared by the standard director here and the match handler below.
        ScoreTracker scoreTracker = Add<ScoreTracker>(Obj("ScoreTracker", null, 0f, 0f));
        GameDirector director = Add<GameDirector>(Obj("GameDirector", null, 0f, 0f));
        director._scoreTracker = scoreTracker;
        // This slot keeps the standard director, while the broker's game director slot is given
        // the SmashDirector further down.
        broker._StandardGameDirectorOnlyCallIfYouAreSure = director;
        Add<LevelStatTracker>(Obj("LevelStatTracker", null, 0f, 0f))._theEventPublisher = publisher;

        StandardMatchHandler matchHandler = Add<StandardMatchHandler>(Obj("StandardMatchHandler", null, 0f, 0f));
        matchHandler.boardNotificationPrefab = Add<BoardNotification>(Engine.Prefab("BoardNotification"));
        // The notification template stands at z -5, in front of the board; its text sits at its
        // centre.
        matchHandler.boardNotificationPrefab.transform.position = new Vector3(0f, 0f, -5f);
        matchHandler.boardNotificationPrefab.textMesh = Text("Notification", "", matchHandler.boardNotificationPrefab.transform, 0f, 0f);
        matchHandler.theMatchHelper = matchHelper;
        matchHandler.filter = broker.BattlefieldFilter;
        matchHandler._theEventPublisher = publisher;
        matchHandler._gridToManipulate = grid;
        // A new skill manager is made here and held only by the match handler.
        matchHandler._theSkillManager = Add<SkillManager>(Obj("SkillManager", null, 0f, 0f));
        matchHandler._scoreTracker = scoreTracker;

        BoardInputManager input = Add<BoardInputManager>(Obj("BoardInputManager", null, 0f, 0f));
        input.scrollerPrefab = scroller;
        input._theGrid = grid;
        input._matchHelper = matchHelper;
        // All four fields must be set before the manager's Start, which subscribes to this
        // publisher's input events.
        input._theEventPublisher = publisher;

        // SmashDirector is the game director: its start loads the level and the board, and it
        // hands the board's matches to the match handler.
        SmashDirector smash = Add<SmashDirector>(Obj("SmashDirector", null, 0f, 0f));
        // The director uses the board loader's own tile generator, so both fill the grid from one
        // source.
        smash.tileGenerator = boardLoader._tileGenerator;
        smash._matchHandler = matchHandler;
        smash._levelLoader = Add<LevelLoader>(Obj("LevelLoader", null, 0f, 0f));
        smash._boardLoader = boardLoader;
        smash._matchHelper = matchHelper;
        broker._gameDirector = smash;
        // Chase reads smash._matchHelper, so it must run after that field is set above.
        Chase(smash, broker._theShakeController);
        DungeonHud();
        // RunEnd adds the stairs prompt, its input manager and the end screen's prefab into the
        // broker passed here.
        RunEnd(broker);
    }

    /// <summary>
    /// What SmashDirector's start and frames reach: the hero (its collider takes the obstacles'
    /// trigger overlaps to the interaction controller on it), the pursuer, blank rooms with a door
    /// and an obstacle slot (its three tiles stand level with the hero), the obstacle prefab and its
    /// tile pool, the distance score and the rush's prefabs.
    /// </summary>
    static void Chase(SmashDirector smash, ShakeController shake)
    {
        // The run goes from x -60 to 60, 120 units, at y 60 and z -2, the height and depth of the
        // hero and the pursuer.
        smash.startPos = new Vector3(-60f, 60f, -2f);
        smash.endPos = new Vector3(60f, 60f, -2f);
        Add<InventoryController>(Obj("InventoryController", null, 0f, 0f));
        ColorChrome chrome = Add<ColorChrome>(Obj("ColorChrome", null, 0f, 0f));
        // The chrome sprite at z 8 lies behind the rooms at z 5 and the hero at z -2; grey at half
        // tints it darker.
        chrome.chromeSprites = new[] { Sprite("Chrome", "Chrome", chrome.transform, 0f, 60f, 8f) };
        chrome.chromeSprites[0].color = new Color(0.5f, 0.5f, 0.5f);
        smash._chaseIndicator = Add<ChaseIndicator>(Obj("ChaseIndicator", null, 0f, 0f));

        // All rooms hang under this parent, placed at the chase's height of 60 and behind the
        // characters.
        Transform roomParent = Obj("Rooms", null, 0f, 60f, 5f).transform;
        SmashRoomController rooms = Add<SmashRoomController>(Obj("SmashRoomController", null, 0f, 0f));
        rooms.roomParent = roomParent;
        rooms.roomDoorPrefab = Add<RoomDoor>(Engine.Prefab("RoomDoor"));
        Box(rooms.roomDoorPrefab.gameObject, 10f, 20f);
        rooms.roomDoorPrefab.shroudSprite = Sprite("Shroud", "DoorShroud", rooms.roomDoorPrefab.transform, 0f, 0f);
        Room room = Add<Room>(Engine.Prefab("Room"));
        room._backgroundSprite = Sprite("RoomBackground", "Room", room.transform, 0f, 0f);
        room.doorLocation = Obj("DoorLocation", room.transform, -20f, 0f).transform;
        // The single obstacle slot sits 8.7 below the room's centre; with the trigger's centre
        // raised 8.7, an obstacle placed there has its trigger centred level with the room.
        room.componentLocations = new[] { Obj("ComponentLocation", room.transform, 30f, -8.7f).transform };
        rooms._generator = Add<SmashRoomGenerator>(Obj("SmashRoomGenerator", null, 0f, 0f));
        // The generator's only room prefab is also its current one, so each room it makes is this
        // same blank room.
        rooms._generator.roomPrefabs.Add(room);
        rooms._generator.currentRoomPrefab = room;
        rooms._generator._smashDirector = smash;
        rooms._generator._matchHelper = smash._matchHelper;

        // The obstacle: a trigger as tall as its three stacked tiles, which come from the tile pool.
        rooms._generator.smashComponentPrefab = Add<SmashComponent>(Engine.Prefab("SmashComponent"));
        Collider trigger = Add<Collider>(rooms._generator.smashComponentPrefab.gameObject);
        trigger.isTrigger = true;
        trigger.center = new Vector3(0f, 8.7f, 0f);
        // 26 tall is about three tiles of 8.7; 20 deep, like the hero's collider, lets the two
        // boxes overlap across the gap between z -2 and the rooms' z 5.
        trigger.size = new Vector3(8f, 26f, 20f);
        TilePool tilePool = Add<TilePool>(Obj("TilePool", null, 0f, 0f));
        tilePool.breakyPrefab = Add<BreakyTile>(SpritePrefab("ObstacleTile").gameObject);
        rooms._generator._tilePool = tilePool;
        // The broker is found again and given the same pool the generator draws from.
        Object.FindObjectOfType<ObjectBroker>()._tilePool = tilePool;

        // The hero starts 20 units ahead of the pursuer at x -100, on the same line.
        SmashInGameCharacter character = Add<SmashInGameCharacter>(Obj("Character", null, -80f, 60f, -2f));
        character.animationComponent = Add<tk2dAnimatedSprite>(character.gameObject);
        character.animationComponent.SetSprite("HeroRun");
        character.animationComponent.scale = Vector3.one * 4f;
        // A straight curve from 0 to 1, so the value it gives grows evenly with its input.
        character.HulkCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        character._theShakeController = shake;
        character.RoomParent = roomParent.gameObject;
        Add<Collider>(character.gameObject).size = new Vector3(10f, 20f, 20f);
        SmashInteractionController interaction = Add<SmashInteractionController>(character.gameObject);
        // The charge bar is a template the interaction controller can copy.
        interaction.chargeBarPrefab = Add<ChargeBar>(SpritePrefab("ChargeBar").gameObject);

        smash.ZombieChaser = Sprite("Pursuer", "Pursuer", null, -100f, 60f, -2f).gameObject;
        // The gap text sits 30 above the chase line and the score 40 above it.
        smash.behindText = Text("BehindText", "", null, 0f, 90f, -2f);
        smash.scoreCounter = Add<ScoreCounter>(Obj("ScoreCounter", null, 0f, 100f, -2f));
        smash.scoreCounter.scoreText = Text("Score", "", smash.scoreCounter.transform, 0f, 0f);
        // An empty object at the origin, with no components added.
        smash.ForwardNotifier = Obj("ForwardNotifier", null, 0f, 0f);
        smash.SpeedParticlesPrefab = SpritePrefab("SpeedParticles").gameObject;
        smash.RushTextPrefab = Add<tk2dTextMesh>(Engine.Prefab("RushText"));
    }

    static void Puzzle()
    {
        // Builds only the shared scene objects and the board; the puzzle director gets the same
        // loader and tile generator, with no chase, input or match handler.
        Common();
        BoardLoader boardLoader = Board();
        PuzzleDirector director = Add<PuzzleDirector>(Obj("PuzzleDirector", null, 0f, 0f));
        director._boardLoader = boardLoader;
        director._tileGenerator = boardLoader._tileGenerator;
    }

    /// <summary>
    /// The grid, the tile generator with its tile prefab, and the loader that fills the grid.
    /// </summary>
    static BoardLoader Board()
    {
        TheGrid grid = Add<TheGrid>(Obj("TheGrid", null, 0f, 0f));
        grid._tileGenerator = Add<TileGenerator>(Obj("TileGenerator", null, 0f, 0f));
        grid._tileGenerator.tileList = "";
        // Finds the publisher that Common created, so both callers run Common before Board.
        grid._tileGenerator.thePublisher = Object.FindObjectOfType<EventPublisher>();
        grid._tileGenerator._prefabBreaky = SpritePrefab("Tile").gameObject;
        // The tile template carries three components on one object: the sprite, its grid place and
        // its breaky behaviour.
        Add<GridObject>(grid._tileGenerator._prefabBreaky);
        Add<BreakyTile>(grid._tileGenerator._prefabBreaky);
        BoardLoader boardLoader = Add<BoardLoader>(Obj("BoardLoader", null, 0f, 0f));
        boardLoader._theGrid = grid;
        // The grid and the loader hold the same generator, so tiles made for either land in one
        // grid.
        boardLoader._tileGenerator = grid._tileGenerator;
        return boardLoader;
    }

    static tk2dSprite SpritePrefab(string name)
    {
        // The prefab's name is also the sprite it shows, so each template is named after its art.
        tk2dSprite sprite = Add<tk2dSprite>(Engine.Prefab(name));
        sprite.SetSprite(name);
        return sprite;
    }
}
