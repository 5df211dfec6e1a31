/*
 * Tests the running side of the game, where a hero runs through scrolling rooms ahead of a pursuer
 * while board matches boost the hero and break obstacles of the matched type. The local Lay lays a
 * board with null refills and raises the spawn ratio so obstacles come as soon as grace allows.
 * Tests move time on with Play waits and check progress, giant mode, how obstacles are chosen and
 * broken, the rush display and the speed-up, reading director and generator fields or printed
 * screen lines.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ChaseTests : HostScene
{
    // One key slid three cells left stands on two keys: the board's only potential match.
    static readonly string[] KeyBoard = {
        "0000000",
        "0000000",
        "0000000",
        "0000000",
        "000K000",
        "K000000",
        "K000000" };

    public ChaseTests()
    {
        FirstScene = "testbed";
        // Each test rolls the same boards and spawns.
        UnityEngine.Random.seed = 10;
    }

    static SmashDirector Director { get { return Find<SmashDirector>(); } }

    /// <summary>
    /// Starts the testbed and lays its tiles out as rows of tile letters, top row first; refills are
    /// null tiles. Every spawn roll after the grace rooms succeeds.
    /// </summary>
    void Lay(params string[] rows)
    {
        Lay(new string('0', 40), rows);
        Find<SmashRoomGenerator>().desiredSpawnToNoSpawnRatio = 100f;
    }

    /// <summary>
    /// Counts screen lines that contain the text; obstacle tiles print one line each, so this
    /// counts them.
    /// </summary>
    static int Count(string screen, string text)
    {
        return screen.Split('\n').Count(line => line.Contains(text));
    }

    /// <summary>
    /// An obstacle of three tiles of that type, standing where the hero is.
    /// </summary>
    static SmashComponent ObstacleAtHero(BlockType type)
    {
        SmashRoomGenerator generator = Find<SmashRoomGenerator>();
        SmashComponent obstacle = (SmashComponent)Object.Instantiate(generator.smashComponentPrefab);
        obstacle.InitialiseTo(generator._tilePool, type, 3);
        // Set 8.7 units below the hero's home position, close enough that a 0.2 s wait finds it
        // handled in the hit test.
        obstacle.transform.position = Find<SmashInGameCharacter>().homePosition + Vector3.down * 8.7f;
        return obstacle;
    }

    [Fact]
    public void HeroRunsInRoomsScrollScoreRisesAndMatchingBreaksTheObstacleOfThatType()
    {
        Lay(KeyBoard);

        string screen = Play("show");
        Assert.Contains("Character [HeroRun] scale 4 at -79,60", screen);
        Assert.Contains("Chrome [Chrome] at 0,60 colour 0.5,0.5,0.5", screen);
        Assert.Contains("RoomBackground [Room] at 0,60", screen);

        screen = Play("wait 1.5", "show");
        Assert.Contains("Character [HeroRun] scale 4 at -41,60", screen);
        Assert.Contains("Chrome [Chrome] at 0,60\n", screen);
        Assert.Contains("Score: \"4m\"", screen);
        Assert.DoesNotContain("RoomBackground [Room] at 0,60", screen);
        Assert.Equal(0, Count(screen, "ObstacleTile"));

        // The three rooms made at the start are the grace rooms; the fourth brings a key obstacle.
        screen = Play("wait 2.5", "show");
        // KeyBoard's only potential match is of keys, so the obstacle brought is three key tiles.
        Assert.Equal(3, Count(screen, "ObstacleTile(Clone) [KeyTile]"));

        // Sliding row y 2 three cells left puts its key over the two keys at x 0: a key match,
        // which breaks the obstacle and clears the available smashes.
        screen = Play("drag 0,-10 -32 0", "wait 1.5", "show");
        Assert.Contains("Match1", screen);
        Assert.Equal(0, Count(screen, "ObstacleTile"));
        Assert.Empty(Find<SmashInteractionController>().availableSmashes);

        // Rooms that scrolled off are destroyed: the three in line and at most one leaving.
        screen = Play("wait 10", "show");
        Assert.InRange(Object.FindObjectsOfType(typeof(Room)).Length, 3, 4);
        Assert.Contains("Score: \"110m\"", screen);
    }

    [Fact]
    public void MatchesBoostTheHeroUpToSeventyThenPushThePursuerBack()
    {
        Play("wait 1.5");
        SmashDirector director = Director;
        TheGrid grid = Find<TheGrid>();
        var five = new Match { matchedTiles = grid.GetRow(0).Take(5).ToList() };
        float pursuer = director.zombieProgress;

        // From 69.5 the boost stops at 70 and the pursuer keeps its place; from 71, already above
        // 70, the hero stays put and the pursuer loses one unit instead.
        director.playerProgress = 69.5f;
        Find<SkillManager>().HandleMatch(five, MatchSource.BoardMovement);
        Assert.Equal(70f, director.playerProgress);
        Assert.Equal(pursuer, director.zombieProgress);

        director.playerProgress = 71f;
        Find<SkillManager>().HandleMatch(five, MatchSource.BoardMovement);
        Assert.Equal(71f, director.playerProgress);
        Assert.Equal(pursuer - 1f, director.zombieProgress);

        // Five matches of three in one combo: three units, and the fifth adds the chain boost's one.
        director.playerProgress = 30f;
        var combo = Enumerable.Range(0, 5).Select(y => new Match { matchedTiles = grid.GetRow(y).Take(3).ToList() }).ToList();
        Find<StandardMatchHandler>().HandleMatches(new MatchSet(new List<Attack>(), combo));
        Assert.Equal(34f, director.playerProgress, 0.001f);
    }

    [Fact]
    public void ObstacleHitCostsTenOutsideGiantModeAndBreaksFreeInIt()
    {
        Play("wait 1.5");
        SmashDirector director = Director;
        // With no giant time left the hit takes ten units off progress; the range leaves up to
        // half a unit for other changes during the 0.2 s.
        director.timeInHulkRemaining = 0f;
        float before = director.playerProgress;
        SmashComponent obstacle = ObstacleAtHero(BlockType.Ring);

        Play("wait 0.2");
        Assert.True(obstacle.Handled);
        Assert.Empty(obstacle.tiles);
        Assert.InRange(director.playerProgress, before - 10f, before - 9.5f);

        // With giant time left the obstacle is still handled, but progress does not fall.
        director.timeInHulkRemaining = 5f;
        before = director.playerProgress;
        obstacle = ObstacleAtHero(BlockType.Ring);

        Play("wait 0.2");
        Assert.True(obstacle.Handled);
        Assert.InRange(director.playerProgress, before, before + 0.5f);
    }

    [Fact]
    public void GiantModeStartsAfterOneSecondOfPlayForFifteenSecondsWithFootstepsAndFlashes()
    {
        Play("wait 1.8");
        SmashDirector director = Director;
        SmashInGameCharacter hero = Find<SmashInGameCharacter>();
        Assert.Equal(0f, director.timeInHulkRemaining);

        // Started in the frame that play time passed one second: time left and time played sum to 16.
        string screen = Play("wait 1.5", "show");
        Assert.InRange(director.timeInHulkRemaining + director.TotalTimeSpent, 15.99f, 16.04f);
        Assert.Contains("Character [HeroRun] scale 6 at -38,64 colour 0.8,0.8,0.2", screen);
        Assert.Equal(4, hero.animationComponent.fpsOverride);
        var roomHeights = new HashSet<float>();
        var colours = new HashSet<Color>();
        // Eight samples 0.03 s apart: the room parent's height changes (the footsteps) and the
        // hero's colour switches between exactly two values (the flashes).
        for (int i = 0; i < 8; i++) {
            Play("wait 0.03");
            roomHeights.Add(Find<SmashRoomController>().roomParent.position.y);
            colours.Add(hero.animationComponent.color);
        }
        Assert.True(roomHeights.Count > 1);
        Assert.Equal(2, colours.Count);

        // Asked again while it lasts, giant mode adds fifteen seconds.
        float left = director.timeInHulkRemaining;
        director.DoHulkMode();
        Assert.Equal(left + 15f, director.timeInHulkRemaining);
        // One second left, so the 2.2 s wait sees giant mode end: the hero back to scale 4 at y 60
        // and the frame-rate override back to 8.
        director.timeInHulkRemaining = 1f;

        screen = Play("wait 2.2", "show");
        Assert.Equal(0f, director.timeInHulkRemaining);
        Assert.Matches(@"Character \[HeroRun\] scale 4 at -?\d+,60\n", screen);
        Assert.Equal(8, hero.animationComponent.fpsOverride);
    }

    [Fact]
    public void RoomsSkipTheGraceRoomsAfterEachSpawnAndRollAgainstTheSpawnRatio()
    {
        Lay(KeyBoard);
        SmashRoomGenerator generator = Find<SmashRoomGenerator>();
        var spawned = new List<bool>();
        System.Action room = () => {
            int before = Object.FindObjectsOfType(typeof(SmashComponent)).Length;
            generator.GetNewRoom();
            spawned.Add(Object.FindObjectsOfType(typeof(SmashComponent)).Length > before);
        };
        for (int i = 0; i < 5; i++) {
            room();
        }
        // No obstacle while the board cascades, and the grace count waits.
        Find<StandardMatchHandler>().CurrentlyCascading = true;
        room();
        room();
        Find<StandardMatchHandler>().CurrentlyCascading = false;
        room();
        room();
        // The three grace rooms were used at the start, so the first room spawns; then come two
        // grace rooms, a spawn, one grace room, two cascading rooms that neither spawn nor count,
        // the second grace room and a spawn.
        Assert.Equal(new[] { true, false, false, true, false, false, false, false, true }, spawned);

        // Ten spawns against one miss with a desired ratio of 0.4: the roll fails and only the
        // miss count rises, from 1 to 2.
        generator.timesSpawned = 10;
        generator.timesNotSpawned = 1;
        generator.desiredSpawnToNoSpawnRatio = 0.4f;
        Assert.False(generator.DoStatefulSpawnRoll());
        Assert.Equal(2, generator.timesNotSpawned);
        Assert.Equal(10, generator.timesSpawned);
    }

    [Fact]
    public void ObstacleTakesTheTypeWithMostPotentialMatchesSkippingWildElseSword()
    {
        // The wild tile slid under two rings or over two keys makes three potential matches, the
        // ring slid over two rings one.
        Lay("0000000", "000M000", "M000000", "M000000", "000X000", "K00000K", "K00000K");
        SmashInteractionController interaction = Find<SmashInteractionController>();
        SmashRoomGenerator generator = Find<SmashRoomGenerator>();
        // Three potential matches move the wild tile and one moves a ring, yet the obstacle is a
        // ring: wild is passed over.
        Assert.Equal(3, Find<MatchHelper>().GetPotentialMatches().Count(m => m.activeObject.breaky.BlockType == BlockType.Wild));
        generator.GetNewRoom();
        Assert.Equal(BlockType.Ring, interaction.availableSmashes.Single().smashType);

        Lay(Enumerable.Repeat("0000000", 7).ToArray());
        // A null board has no potential matches, and with no grace left the next room spawns an
        // obstacle that falls back to Sword.
        generator.graceGenerations = 0;
        generator.GetNewRoom();
        Assert.Equal(BlockType.Sword, interaction.availableSmashes.Last().smashType);
    }

    [Fact]
    public void MatchBreaksOnlyTheLeftmostObstacleOfItsTypeAfterASecond()
    {
        Play("wait 1.5");
        SmashInteractionController interaction = Find<SmashInteractionController>();
        var obstacles = new List<SmashComponent>();
        foreach (var (type, x) in new[] { (BlockType.Key, 200f), (BlockType.Key, 120f), (BlockType.Ring, 60f) }) {
            SmashComponent obstacle = ObstacleAtHero(type);
            // Keys at x 200 and 120 and a ring at x 60, all at y 300, each announced as a spawned
            // room component.
            obstacle.transform.position = new Vector3(x, 300f, 0f);
            ObjectBroker.Get().EventPublisher.FireRoomComponentSpawned(obstacle);
            obstacles.Add(obstacle);
        }
        Play("wait 0.1");

        interaction.NotifyMatch(BlockType.Key, 3, MatchSource.BoardMovement);
        // Only the key at x 120, the leftmost key, is taken; the ring and the other key stay
        // listed in order of x, and the taken obstacle keeps its three tiles until about a second
        // later.
        Assert.Equal(new[] { false, true, false }, obstacles.Select(o => o.Handled));
        Assert.Equal(new[] { obstacles[2], obstacles[0] }, interaction.availableSmashes);
        Assert.Equal(3, obstacles[1].tiles.Count);

        Play("wait 1.1");
        Assert.Empty(obstacles[1].tiles);
    }

    [Fact]
    public void RushAboveSeventyShowsItsSecondsAndThePursuerFallsBehindThenTheTextFades()
    {
        Play("wait 1.5");
        SmashDirector director = Director;
        director.playerProgress = 75f;
        director.zombieProgress = 0f;

        string screen = Play("wait 1.2", "show");
        // Above 70 with the pursuer at 0: within 1.2 s the rush text shows one second, speed
        // particles appear and the pursuer reads a metre behind, while progress is unchanged.
        Assert.Contains("RushText(Clone): \"Rush! 1s\"", screen);
        Assert.Contains("SpeedParticles(Clone) [SpeedParticles]", screen);
        Assert.Contains("BehindText: \"-1m\"", screen);
        Assert.Equal(75f, director.playerProgress);

        director.playerProgress = 60f;
        // Below 70 the rush ends: its text turns red and stays a while, the particles go, and a
        // second later the text is gone.
        screen = Play("wait 0.1", "show");
        Assert.Contains("RushText(Clone): \"Rush! 1s\" colour 1,0.3,0.3", screen);
        Assert.DoesNotContain("SpeedParticles", screen);

        screen = Play("wait 1", "show");
        Assert.DoesNotContain("Rush!", screen);
    }

    [Fact]
    public void RoomsAndDistanceSpeedUpByOneEveryTwelveSecondsOfPlay()
    {
        Play("wait 1.5");
        SmashDirector director = Director;
        Transform rooms = Find<SmashRoomController>().roomParent;
        director.playerProgress = 75f;
        director.timeInHulkRemaining = 0f;

        // Progress is held at 75 with no giant mode; one 0.03 s step is measured now and again
        // after play time is set to 120 s.
        Play("wait 0.03");
        float x = rooms.position.x, metres = director.metresTravelled;
        Play("wait 0.03");
        float early = x - rooms.position.x, earlyMetres = director.metresTravelled - metres;

        director.TotalTimeSpent = 120f;
        x = rooms.position.x;
        metres = director.metresTravelled;
        Play("wait 0.03");
        // 120 s is ten periods of twelve seconds, so speed is up by ten; the expected values treat
        // the step as a 1/30 s frame, so rooms gain 10 × 1.5 / 30 = 0.5 units and distance 10 / 5
        // / 30 ≈ 0.067 metres per step.
        Assert.Equal(early + 10f * 1.5f / 30f, x - rooms.position.x, 0.005);
        Assert.Equal(earlyMetres + 10f / 5f / 30f, director.metresTravelled - metres, 0.001);
    }
}
