/*
 * Checks single components of the game, most in a named scene that a test sets as FirstScene
 * before its first Play, then advances with waits and reads the printed screen or the fields of
 * components found in the scene. Some tests add a component by hand on a new GameObject and fill
 * its fields before the next frame runs it. The text helpers at the end are called directly, with
 * no scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests : HostScene
{
    static int Earned(Player hero, ResourceType type)
    {
        return type == ResourceType.Gold ? hero.Gold : hero.Experience;
    }

    [Fact]
    public void GoalTrackLaysItsFourGoalTilesInARowAtItsSpacing()
    {
        FirstScene = "testbed";
        string screen = Play("show");
        List<TrackItem> track = Find<Matchtrack>().trackList;
        Assert.Equal(4, track.Count);
        for (int i = 0; i < track.Count; i++) {
            // Centres are 8.7 apart from -17.4, that is -17.4, -8.7, 0 and 8.7, each a standard
            // block type; the screen lines check that all four sit at y 130.
            Assert.Equal(-17.4f + 8.7f * i, track[i].breaky.transform.position.x, 3);
            Assert.Contains(track[i].breaky.BlockType, Helpers.GetStandardBlockTypes());
        }
        Assert.Equal(4, screen.Split('\n').Count(line => line.StartsWith("  TrackTile(Clone) [") && line.EndsWith(",130")));
    }

    [Fact]
    public void RewardTickerCountsUpToItsTargetAndTheDirectorAwardsItToTheHero()
    {
        FirstScene = "testbed";
        Play();
        RewardTicker ticker = Find<RewardTicker>();
        Player hero = Player.Get();
        int before = Earned(hero, ticker.thisTickerType);
        Assert.Equal(4, ticker.rankMulti);
        // Rate and target both scale with rankMulti, here 4, so the expectations are the
        // descriptor's numbers times four.
        float rate = ticker.thisDescriptorTarget.incrementPerSecond * ticker.rankMulti;
        int target = ticker.thisDescriptorTarget.target * ticker.rankMulti;

        // From 1, a second at the rate.
        Play("wait 1");
        Assert.InRange(ticker.currentDisplayAmount, (int)rate, (int)rate + 2);
        Assert.Equal(ticker.currentDisplayAmount + "/" + target, ticker.amountMesh.text);

        // Twenty seconds in, the count has reached its target: the success sound, the log line,
        // and the hero's balance up by exactly the amount shown.
        string screen = Play("wait 19", "show");
        Assert.Contains("played: PowerupSuccess", screen);
        Assert.Contains("log Log: Cool win bro", screen);
        Assert.InRange(ticker.currentDisplayAmount, target, target + 1);
        Assert.Equal(before + ticker.currentDisplayAmount, Earned(hero, ticker.thisTickerType));

        // It stays, faded, until it is told to stop.
        Assert.True(ticker);
        ticker.StopTicker();
        Play("wait 0.1");
        Assert.False(ticker);
    }

    [Fact]
    public void ExperienceTickerStoppedShortOfItsTargetFailsAwardsNothingAndGoes()
    {
        FirstScene = "testbed";
        Play();
        Player hero = Player.Get();
        int experience = hero.Experience;
        // The ticker's roll, 1 to 59, falls in Experience's bucket from 40 up.
        int seed = 0;
        // Takes the first seed whose first Next(1, 60) on System.Random is 40 or more and hands it
        // to UnityEngine.Random for the ticker's roll.
        while (new System.Random(seed).Next(1, 60) < 40) {
            seed++;
        }
        UnityEngine.Random.seed = seed;
        GameObject go = new GameObject("Ticker");
        RewardTicker ticker = go.AddComponent<RewardTicker>();
        ticker.amountMesh = go.AddComponent<tk2dTextMesh>();
        ticker.amountSprite = go.AddComponent<tk2dSprite>();

        Play("wait 1");
        Assert.Equal(ResourceType.Experience, ticker.thisTickerType);
        Assert.Equal("ExperienceIcon", ticker.amountSprite.spriteName);
        // Stopped one second in, short of its target: the fail sound plays, the ticker is gone 1.5
        // s later and no experience is added.
        ticker.StopTicker();
        Assert.Contains("played: PowerupFail", Play("show"));
        Play("wait 1.5");
        Assert.False(ticker);
        Assert.Equal(experience, hero.Experience);
    }

    [Fact]
    public void HealthBarShowsTheHerosHitPointsAndShrinksKeepingItsLeftEdge()
    {
        FirstScene = "testbed";
        Assert.Contains("HealthText: \"100/100\"", Play("show"));
        tk2dSprite fill = Find<HealthBar>()._healthSprite;
        float left = fill.renderer.bounds.min.x;

        // A second bar away from x 0 keeps its left edge too.
        HealthBar other = new GameObject("OtherBar").AddComponent<HealthBar>();
        other._healthText = other.gameObject.AddComponent<tk2dTextMesh>();
        other._healthSprite = new GameObject("OtherFill").AddComponent<tk2dSprite>();
        // This fill is 100 wide centred at x 40, so its left edge is 40 - 50 = -10; at half health
        // it is 50 wide and must be centred at 15 to keep -10.
        other._healthSprite.transform.position = new Vector3(40f, -80f, 0f);
        other._healthSprite.scale = new Vector3(100f, 5f, 1f);
        Play("wait 0.1");

        Player.Get().TakeDamage(50);
        string screen = Play("show");
        Assert.Contains("HealthText: \"50/100\"", screen);
        // Half of 100 hit points gives a fill 50 wide centred at -25, so the left edge stays at
        // -25 - 25 = -50, where the full bar started.
        Assert.Contains("HealthFill [HealthBar] scale 50 at -25,-50", screen);
        Assert.Equal(50f, fill.scale.x);
        Assert.Equal(left, fill.renderer.bounds.min.x);
        Assert.Equal(-10f, other._healthSprite.renderer.bounds.min.x);
    }

    [Fact]
    public void MobHealthBarHalvesAtHalfHealthKeepingItsLeftEdge()
    {
        FirstScene = "room";
        Play();
        MobHealthBar bar = Find<MobHealthBar>();
        bar._healthSprite.transform.localPosition = new Vector3(10f, 0f, 0f);
        float left = bar._healthSprite.renderer.bounds.min.x;
        bar.init();
        bar.SetHealth(30, 60);
        // 30 of 60 gives 20, half the full width, and the offset of 10 set above must not shift
        // the left edge.
        Assert.Equal(20f, bar._healthSprite.scale.x);
        Assert.Equal(left, bar._healthSprite.renderer.bounds.min.x);
    }

    [Fact]
    public void AccuracyMarkerBouncesBetweenTheEndsOfItsBar()
    {
        FirstScene = "testbed";
        Play();
        AttackDeterminer determiner = Find<AttackDeterminer>();
        Transform marker = determiner._accuracyBar.marker;
        var seen = new List<float>();
        for (int i = 0; i < 70; i++) {
            Play("wait 0.03");
            seen.Add(marker.localPosition.x);
        }
        // Seventy steps of 0.03 s let the marker reach near +50 and, from the thirtieth sample on,
        // near -50: it bounced at both ends.
        Assert.InRange(seen.Max(), 45f, 50f);
        Assert.InRange(seen.Skip(30).Min(), -50f, -45f);

        // A step past either end comes back by the overshoot and turns.
        determiner._currentPosition = 88f;
        determiner._increasing = true;
        Play("wait 0.03");
        // One step is 85 / 30 ≈ 2.83: from 88 it would reach 90.83, 0.83 past the end at 90, so it
        // lands on 89.17 and turns down; from 6 it would reach 3.17, 1.83 below the end at 5, so
        // it lands on 6.83 and turns up.
        Assert.Equal(90f - (88f + 85f / 30f - 90f), determiner._currentPosition, 3);
        Assert.False(determiner._increasing);
        determiner._currentPosition = 6f;
        Play("wait 0.03");
        Assert.True(determiner._increasing);
        Assert.Equal(5f + (5f - (6f - 85f / 30f)), determiner._currentPosition, 3);
    }

    [Fact]
    public void TutorialHandPlaysOneSwipeAndSpansAnAttacksTargets()
    {
        // Reverse is static, so it is reset before the scene starts; the hand sets it true when it
        // shows.
        SwipePointer.Reverse = false;
        FirstScene = "testbed";
        // It starts a fifth of the way along the bottom row and warms up back to its start.
        Assert.Contains("TutorialHand [Hand] at -18,-30", Play("show"));
        Assert.True(SwipePointer.Reverse);
        Assert.Contains("SwipeParticles [SwipeTrail]", Play("wait 0.6", "show"));
        Assert.DoesNotContain("TutorialHand", Play("wait 1", "show"));

        TheGrid grid = Find<TheGrid>();
        SwipePointer hand = new GameObject("Hand").AddComponent<SwipePointer>();
        var across = new Attack { Direction = AttackDirection.Right };
        across.OnTargets.AddRange(grid.GetRow(0).Take(3));
        hand.SetForAttack(across);
        // Half a tile comes from the first target's rendered width; the hand must span from half a
        // tile before the first target to half a tile past the third, and for the column attack
        // end half a tile above the seventh target.
        float halfTile = across.OnTargets[0].renderer.bounds.size.x / 2f;
        Assert.Equal(across.OnTargets[0].transform.position - Vector3.right * halfTile, hand.startPoint);
        Assert.Equal(across.OnTargets[2].transform.position + Vector3.right * halfTile, hand.endPoint);
        var down = new Attack { Direction = AttackDirection.Down };
        down.OnTargets.AddRange(grid.GetColumn(2));
        hand.SetForAttack(down);
        Assert.Equal(down.OnTargets[6].transform.position + Vector3.up * halfTile, hand.endPoint);
    }

    [Fact]
    public void RoomSpawnsTheNamedMobWithItsItemAndLogsAnUnknownName()
    {
        FirstScene = "room";
        Assert.Contains("log Log: Could not find requested mob", Play("show"));
        RoomMob[] mobs = UnityEngine.Object.FindObjectsOfType(typeof(RoomMob)).Cast<RoomMob>().ToArray();
        Assert.Single(mobs);
        Assert.Equal("Goblin", mobs[0]._baseMob.MobName);
        Assert.Equal("Key", mobs[0].preDefinedRewardName);
        // The cast to Vector2 leaves z out of the comparison.
        Assert.Equal(new Vector2(-60f, 40f), (Vector2)mobs[0].transform.position);
        Assert.Equal("Room", mobs[0].transform.parent.name);
    }

    [Fact]
    public void CharacterWalkingItsLoopClearsTheLeewayOnEnteringTheResetter()
    {
        FirstScene = "room";
        Play();
        GameDirector director = Find<GameDirector>();
        Transform character = GameObject.Find("Character").transform;
        Play("wait 1.5");
        // The leeway is still set at 1.5 s and cleared by 2 s, once the character has walked into
        // the resetter.
        Assert.True(director.tutorialLeeway);
        Play("wait 0.5");
        Assert.False(director.tutorialLeeway);

        // Still inside, a leeway turned back on is cleared again.
        director.tutorialLeeway = true;
        Play("wait 0.03");
        Assert.False(director.tutorialLeeway);

        // Out to its last point, back to its first, and out again.
        Play("wait 2");
        Assert.InRange(character.position.x, 95f, 100f);
        Play("wait 4");
        Assert.InRange(character.position.x, -100f, -95f);
        Play("wait 1");
        Assert.InRange(character.position.x, -55f, -45f);
    }

    [Fact]
    public void FloatingTextSpeechAndParticlesGoAfterTheirTimes()
    {
        FirstScene = "room";
        Play();
        Find<SpeechItem>().SetText("Hurry!");
        GameObject floating = new GameObject("Floating");
        tk2dTextMesh text = floating.AddComponent<tk2dTextMesh>();
        floating.AddComponent<MoveAndFade>().Go(Vector3.zero, new Vector3(0f, 30f, 0f), "+5");

        string screen = Play("wait 1", "show");
        Assert.Contains("Floating: \"+5\"", screen);
        Assert.InRange(floating.transform.position.y, 1f, 29.9f);
        Assert.InRange(text.color.a, 0.01f, 0.99f);
        Assert.Contains("Speech: \"Hurry!\"", screen);
        Assert.Contains("Particles [Sparks]", screen);

        // Particles live 2 s and a grace of 0.5 s; the floating text 1.5 s; speech 4 s.
        screen = Play("wait 1.6", "show");
        // By this check at 2.6 s the text's 1.5 s and the particles' 2.5 s have passed but
        // speech's 4 s has not; the last check comes at 4.1 s.
        Assert.False(floating);
        Assert.DoesNotContain("Particles [Sparks]", screen);
        Assert.Contains("Speech: \"Hurry!\"", screen);
        Assert.DoesNotContain("Speech", Play("wait 1.5", "show"));
    }

    [Fact]
    public void AreaTargetterSnapsToTheNearestCentreItsSizeAllowsAndTakesItsNeighbours()
    {
        FirstScene = "testbed";
        Play();
        TheGrid grid = Find<TheGrid>();
        AreaTargetter square = Find<AreaTargetter>();
        // Size 3 keeps a cell of margin, so a corner snaps in to the nearest inner centre.
        Assert.Equal(25, square.validTargetPoints.Count);
        square.TargetPosition(grid.GridSpaceToWorldSpace(0, 6));
        Assert.Same(grid.GetGridItemAt(1, 5), square.currentTarget);
        var around = new HashSet<GridObject>();
        for (int x = 0; x <= 2; x++) {
            for (int y = 4; y <= 6; y++) {
                around.Add(grid.GetGridItemAt(x, y));
            }
        }
        Assert.Equal(9, square.GetTargets().Count);
        Assert.Equal(around, new HashSet<GridObject>(square.GetTargets()));
        // A tile scrolled to the top right corner takes only its neighbours inside the grid.
        square.currentTarget = grid.GetGridItemAt(6, 6);
        Assert.Equal(new[] { grid.GetGridItemAt(6, 6), grid.GetGridItemAt(6, 5), grid.GetGridItemAt(5, 6), grid.GetGridItemAt(5, 5) }, square.GetTargets());

        // Size 2 takes every cell; at a corner only the neighbours inside the grid, here without
        // the centre.
        AreaTargetter cross = new GameObject("Cross").AddComponent<AreaTargetter>();
        cross.GridReference = grid;
        cross.size = 2;
        cross.ignoreCenter = true;
        cross.Init();
        // At size 2 all 49 cells are centres; at (0, 0) the targets are the neighbours above and
        // beside, without the diagonal (1, 1) and, as ignoreCenter asks, without (0, 0).
        Assert.Equal(49, cross.validTargetPoints.Count);
        cross.TargetPosition(grid.GridSpaceToWorldSpace(0, 0));
        Assert.Equal(new[] { grid.GetGridItemAt(0, 1), grid.GetGridItemAt(1, 0) }, cross.GetTargets());
    }

    [Fact]
    public void LevelSelectShowsTwentyFiveLevelsAndShopGoesToTheHub()
    {
        FirstScene = "levelselect";
        string screen = Play("show");
        for (int level = 1; level <= 25; level++) {
            Assert.Contains("button \"Level" + level.ToString("D2") + "\"", screen);
        }
        // Buttons are zero-padded, Level01 to Level25, while the load log prints level7 unpadded.
        Assert.Contains("log Log: Loading level7", Play("click Level07", "show"));
        Assert.Contains("scene NewOverworld", Play("click Shop", "show"));
    }

    [Fact]
    public void SceneReloadLoadsTheTestbed()
    {
        FirstScene = "scenereload";
        Assert.Contains("scene testbed", Play("show"));
    }

    [Fact]
    public void ClickPushesEveryDriftingBodyAwayFromIt()
    {
        FirstScene = "explosion";
        Play();
        Rigidbody[] bodies = Enumerable.Range(0, 4).Select(i => GameObject.Find("Body" + i).GetComponent<Rigidbody>()).ToArray();
        foreach (Rigidbody body in bodies) {
            Assert.InRange(body.velocity.x, -5f, 5f);
            Assert.InRange(body.velocity.y, -5f, 5f);
            Assert.Equal(0f, body.velocity.z);
            Assert.InRange(body.angularVelocity.z, -2.5f, 2.5f);
        }
        Vector3[] drift = bodies.Select(body => body.velocity).ToArray();

        // The backdrop's centre is the origin; the bodies sit at x -160, -60, 40 and 140.
        Play("tap Backdrop");
        for (int i = 0; i < 4; i++) {
            // Only the change from the drift is checked: with the tap at the origin, bodies left
            // of it gain negative x speed and those right of it positive.
            Vector3 added = bodies[i].velocity - drift[i];
            Assert.Equal(Math.Sign(bodies[i].transform.position.x), Math.Sign(added.x));
        }
    }

    [Fact]
    public void TextParserGivesEachTaggedTextInTurnAndStops()
    {
        // x and y are closed; z follows the last opening tag with no closing one, so it is not
        // given and the parser returns null from then on.
        var parser = new TextParser("<b>x</b> and <b>y</b><b>z", "<b>", "</b>");
        Assert.Equal("x", parser.GetNext());
        Assert.Equal("y", parser.GetNext());
        Assert.Null(parser.GetNext());
        Assert.Null(parser.GetNext());

        // A parser that would never run dry stops after 500 calls.
        var stuck = new TextParser("ab", "", "b");
        for (int i = 0; i < 500; i++) {
            Assert.Equal(i == 0 ? "a" : "", stuck.GetNext());
        }
        Assert.Null(stuck.GetNext());
    }

    [Fact]
    public void SplitTextBreaksAtTheLastSpaceWithinTheLengthAndKeepsLongWordsWhole()
    {
        string nl = System.Environment.NewLine;
        // one two is 7 characters and fits in 8, one two three would not, so it breaks there;
        // three four is 10, so four goes alone; a single word longer than 8 stays whole.
        Assert.Equal("one two" + nl + "three" + nl + "four", Helpers.SplitText("one two three four", 8));
        Assert.Equal("Skeletonking", Helpers.SplitText("Skeletonking", 8));
        Assert.Equal("Goblin", Helpers.SplitText("Goblin", 8));
    }
}
