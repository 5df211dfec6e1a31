// The small components as the host's scene loader places them: the dungeon run's HUD (goal track,
// the hero's health bar, the accuracy bar, a reward ticker, the tutorial hand's swipe, the area
// targetter), a room of their own for what a room prefab holds (spawn points, the mob's health
// bar, the tutorial's leeway resetter, speech, particles), and the physics toys' scene.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Placed after the board and the chase, so their starts have run when these start.
    /// </summary>
    static void DungeonHud()
    {
        TilePool pool = Add<TilePool>(Obj("TilePool", null, 0f, 0f));
        pool.breakyPrefab = Add<BreakyTile>(SpritePrefab("TrackTile").gameObject);
        Matchtrack track = Add<Matchtrack>(Obj("Matchtrack", null, 0f, 130f, -2f));
        track._theTilePool = pool;
        track._tileGenerator = Object.FindObjectOfType<TileGenerator>();

        HealthBar health = Add<HealthBar>(Obj("HealthBar", null, 0f, -50f, -2f));
        health._healthText = Text("HealthText", "", health.transform, 0f, 10f);
        health._healthSprite = Sprite("HealthFill", "HealthBar", health.transform, 0f, 0f);
        health._healthSprite.scale = new Vector3(100f, 5f, 1f);

        CompletionBar accuracy = Add<CompletionBar>(Sprite("AccuracyBar", "AccuracyBar", null, 0f, -70f, -2f).gameObject);
        accuracy.marker = Sprite("AccuracyMarker", "AccuracyMarker", accuracy.transform, 0f, 0f, -1f).transform;
        accuracy.startX = -50f;
        accuracy.endX = 50f;
        AttackDeterminer determiner = Add<AttackDeterminer>(accuracy.gameObject);
        determiner._accuracyBar = accuracy;
        determiner.TickSpeed = 85f;

        RewardTicker ticker = Add<RewardTicker>(Obj("RewardTicker", null, 0f, 160f, -3f));
        ticker.amountSprite = Sprite("TickerIcon", "", ticker.transform, -20f, 0f);
        ticker.amountMesh = Text("TickerAmount", "", ticker.transform, 20f, 0f);
        Add<FloatBounce>(ticker.gameObject);

        SwipePointer hand = Add<SwipePointer>(Sprite("TutorialHand", "Hand", null, 0f, 0f, -4f).gameObject);
        hand.startPoint = new Vector3(-30f, -30f, 0f);
        hand.endPoint = new Vector3(30f, -30f, 0f);
        hand.warmupAmount = 0.2f;
        hand.warmupTime = 0.5f;
        hand.swipeTime = 1f;
        hand.particles = Sprite("SwipeParticles", "SwipeTrail", hand.transform, 0f, 0f).gameObject;
        hand.particles.SetActive(false);
        hand.doit = true;

        AreaTargetter targetter = Add<AreaTargetter>(Sprite("AreaTargetter", "Targetter", null, 0f, 0f, -3f).gameObject);
        targetter.GridReference = Object.FindObjectOfType<TheGrid>();
        targetter.size = 3;
    }

    /// <summary>
    /// A tutorial room: two spawn points (the second names a mob the database lacks), the leeway
    /// resetter that the character, walking to and fro, crosses, the character's speech and a
    /// burst of particles.
    /// </summary>
    static void MobRoom()
    {
        Common();
        Add<GameDirector>(Obj("GameDirector", null, 0f, 0f)).tutorialLeeway = true;
        Transform room = Sprite("Room", "Room", null, 0f, 0f).transform;

        RoomMob mob = Add<RoomMob>(SpritePrefab("Mob").gameObject);
        MobHealthBar bar = Add<MobHealthBar>(Obj("MobHealthBar", mob.transform, 0f, 20f, -1f));
        bar._healthSprite = Sprite("MobHealth", "MobHealth", bar.transform, 0f, 0f);
        bar._healthSprite.scale = new Vector3(40f, 4f, 1f);
        string[] mobs = { "Goblin", "Unicorn" };
        for (int i = 0; i < mobs.Length; i++) {
            Spawner spawner = Add<Spawner>(Obj("Spawner" + mobs[i], room, -60f + 120f * i, 40f, -1f));
            spawner.MobToSpawn = mobs[i];
            spawner.MobPrefab = mob;
            spawner.itemCarrying = i == 0 ? "Key" : "";
        }

        LeewayResetter resetter = Add<LeewayResetter>(Obj("LeewayResetter", room, 0f, -60f, -1f));
        Box(resetter.gameObject, 20f, 40f).isTrigger = true;
        GameObject character = Sprite("Character", "HeroRun", null, -100f, -60f, -1f).gameObject;
        Box(character, 10f, 20f);
        StepAnimation walk = Add<StepAnimation>(character);
        walk.speed = 50f;
        walk.targetPoints = new[] { new Vector3(100f, -60f, -1f), new Vector3(-100f, -60f, -1f) };
        tk2dTextMesh speech = Text("Speech", "...", character.transform, 0f, 20f);
        Add<SpeechItem>(speech.gameObject).speechMesh = speech;

        DestroyParticles burst = Add<DestroyParticles>(Sprite("Particles", "Sparks", room, 0f, 100f, -1f).gameObject);
        burst.particles = Add<ParticleSystem>(burst.gameObject);
        burst.particles.startLifetime = 2f;
        burst.grace = 0.5f;
    }

    /// <summary>
    /// Bodies one unit in front of the camera, where a click's world point lies, drifting; a
    /// touch anywhere on the backdrop sets off the explosion.
    /// </summary>
    static void Explosion()
    {
        Common();
        ExplotionAtMouseclick explosion = Add<ExplotionAtMouseclick>(Obj("ExplotionAtMouseclick", null, 0f, 0f));
        explosion.force = 3000f;
        explosion.radius = 300f;
        Box(Sprite("Backdrop", "Backdrop", null, 0f, 0f, 10f).gameObject, 480f, 800f);
        for (int i = 0; i < 4; i++) {
            Add<Drifter>(Add<Rigidbody>(Sprite("Body" + i, "Crate", null, -160f + 100f * i, 0f, -99f).gameObject).gameObject);
        }
    }
}
