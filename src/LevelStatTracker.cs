/*
 * Counts what happens during a level. Start subscribes one handler to each publisher event, and
 * each handler bumps a counter, adds an amount, keeps a maximum or overwrites a value.
 * NotifyLevelEnd copies the final score and time from the director. The level-complete screen
 * evaluates objectives against these public fields and reads them for analytics.
 * _theEventPublisher is not looked up here, so it must be assigned before Start runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class LevelStatTracker : MonoBehaviour
{

    public GameDirector _theDirector;
    public EventPublisher _theEventPublisher;

    //kill lets
    public int MobsKilled;

    //swipes amounts
    public int TotalMatches;
    /// <summary>
    /// Whole-number copy of the director's total time, written by NotifyLevelEnd.
    /// </summary>
    public int TimeSpent;

    //swipe types
    public int DoubleStrikes;
    public int TripleStrikes;
    public int FourInARows;
    public int FiveInARows;
    /// <summary>
    /// The longest chain reported so far; it only grows.
    /// </summary>
    public int HighestChain;
    /// <summary>
    /// Written by NotifyLevelEnd and again by LevelCompleteNotification.Start.
    /// </summary>
    public int FinalPoints;
    /// <summary>
    /// The highest speed reported so far.
    /// </summary>
    public int HighestSpeed;



    //currency amounts
    public int CorridorGold;
    /// <summary>
    /// Gold tagged RewardSource.Objective; gold from every other source goes to CorridorGold.
    /// </summary>
    public int ObjectiveGold;
    public int StoneGained;
    public int WoodGained;
    public int ExpGained;

    //kill modifiers
    public int MobsKilledInOneHit;
    /// <summary>
    /// Counted on the RangedMobKilledUsingOnlySwordsAndAxes event.
    /// </summary>
    public int RangedMobsKilledWithOnlyWeapons;
    /// <summary>
    /// Counted on the ArmouredMobKilledWithOnlyOrbsAndStaves event.
    /// </summary>
    public int ArmouredMobsKilledWithOnlySpells;
    public int MobsKilledUsingOnlyOrbs;

    //usage
    public int AxeUses;
    public int FoodUses;
    public int FoodsEatenJustInTime;

    //wildcards
    public int FivesWithWildcards;


    //chests
    public int ChestsUnlockedInOneAction;
    public int ChestsOpenedWithOnlyKey;


    //bonus empahsis
    public int BossMobsKilled;
    public int MobsKilledJustInTime;

    //empahsis
    public int TripleStrikeByScrolls;
    public int ItemsUnlockedByScroll;

    public int ChestsOpened;

    public int MobsKilledWithScroll;

    public int MobsKilledWithPoision;

    //jumping
    public int BossesJumped;
    /// <summary>
    /// Bosses also count in MobsJumped.
    /// </summary>
    public int ChestsJumped;
    public int MobsJumped;

    //unlocking
    public int SwordsMatched;
    /// <summary>
    /// Counts Ring blocks.
    /// </summary>
    public int StavesMatched;
    /// <summary>
    /// Counts Item blocks.
    /// </summary>
    public int BackpacksMatched;
    public int KeysMatched;
    public int StoneMatched;
    public int WoodMatched;
    public int BootsMatched;

    //bestever
    public int BestMatchesInTensconds;
    /// <summary>
    /// Ranged mobs completed with CompleteTime strictly under 5.
    /// </summary>
    public int RangedMobsKilledInTen;
    /// <summary>
    /// Mobs with PhysicalModifier below 0.99 completed with CompleteTime strictly under 5.
    /// </summary>
    public int ArmouredMobsKilledInTen;

    //basic counts
    public int ScrollsUsed;
    public int ItemsFound;
    /// <summary>
    /// Chests completed with CompleteTime strictly under 3.
    /// </summary>
    public int ChestsOpenedInTen;

    /// <summary>
    /// Every completed room component, whether a mob, a chest or anything else.
    /// </summary>
    public int totalComponentsComplete;

    public int ItemsUsed;


    // Use this for initialization
    void Awake()
    {
       // Fetched in Awake, so it is set before any Start in the scene runs.
       _theDirector = ObjectBroker.Get().StandardGameDirectorOnlyCallIfYouAreSure;
    }

    void Start()
    {
        // Each line pairs one publisher event with one handler below; _theEventPublisher must
        // already be assigned, or the first line throws.
        _theEventPublisher.StoneGained += new System.EventHandler<EventArgs<int>>(this._theEventPublisher_StoneGained);
        this._theEventPublisher.WoodGained += new System.EventHandler<EventArgs<int>>(this._theEventPublisher_WoodGained);
        this._theEventPublisher.GoldGained += new System.EventHandler<EventArgs<KeyValuePair<RewardSource, int>>>(this._theEventPublisher_GoldGained);
        this._theEventPublisher.ExpGained += new System.EventHandler<EventArgs<int>>(this._theEventPublisher_ExpGained);
        this._theEventPublisher.LongMatch += new System.EventHandler<EventArgs<int>>(this._theEventPublisher_LongMatch);
        this._theEventPublisher.MultiMatchPerformed += new System.EventHandler<EventArgs<int>>(this._theEventPublisher_MultiMatchPerformed);
        this._theEventPublisher.MatchPerformed += new System.EventHandler<MatchPerformedEventArgs>(this._theEventPublisher_MatchPerformed);
        this._theEventPublisher.SpeedChanged += new System.EventHandler<EventArgs<int>>(this._theEventPublisher_SpeedChanged);
        this._theEventPublisher.ItemUsed += new System.EventHandler<EventArgs<InactiveInventoryItem>>(this._theEventPublisher_ItemUsed);
        this._theEventPublisher.ChainPerformed += new System.EventHandler<EventArgs<int>>(this._theEventPublisher_ChainPerformed);
        this._theEventPublisher.MobKilledInOneHit += new System.EventHandler(this._theEventPublisher_MobKilledInOneHit);
        this._theEventPublisher.RangedMobKilledUsingOnlySwordsAndAxes += new System.EventHandler(this._theEventPublisher_RangedMobKilledUsingOnlySwordsAndAxes);
        this._theEventPublisher.ArmouredMobKilledWithOnlyOrbsAndStaves += new System.EventHandler(this._theEventPublisher_ArmouredMobKilledWithOnlyOrbsAndStaves);
        this._theEventPublisher.MobKilledUsingOnlyOrbs += new System.EventHandler(this._theEventPublisher_MobKilledUsingOnlyOrbs);
        this._theEventPublisher.FoodEatenJustInTime += new System.EventHandler(this._theEventPublisher_FoodEatenJustInTime);
        this._theEventPublisher.FiveWithWildcard += new System.EventHandler(this._theEventPublisher_FiveWithWildcard);
        this._theEventPublisher.ChestUnlockedWithOneAction += new System.EventHandler(this._theEventPublisher_ChestUnlockedWithOneAction);
        this._theEventPublisher.ChestOpenedWithOnlyKey += new System.EventHandler(this._theEventPublisher_ChestOpenedWithOnlyKey);
        this._theEventPublisher.BossMobKilled += new System.EventHandler(this._theEventPublisher_BossMobKilled);
        this._theEventPublisher.MobKilledJustInTime += new System.EventHandler(this._theEventPublisher_MobKilledJustInTime);
        this._theEventPublisher.TripleStrikeByScroll += new System.EventHandler(this._theEventPublisher_TripleStrikeByScroll);
        this._theEventPublisher.ItemUnlockedByScroll += new System.EventHandler(this._theEventPublisher_ItemUnlockedByScroll);
        this._theEventPublisher.RoomComponentComplete += new System.EventHandler<RoomComponentCompleteEventArgs>(this._theEventPublisher_RoomComponentComplete);
        this._theEventPublisher.RoomComponentJumped += new System.EventHandler<EventArgs<RoomComponent>>(this._theEventPublisher_RoomComponentJumped);
        this._theEventPublisher.BestMatchesInTenSeconds += new System.EventHandler<EventArgs<int>>(this._theEventPublisher_BestMatchesInTenSeconds);
        this._theEventPublisher.ItemFound += new System.EventHandler<ItemFoundEventArgs>(this._theEventPublisher_ItemFound);
        this._theEventPublisher.MobKilledWithPoision += new System.EventHandler(this._theEventPublisher_MobKilledWithPoision);
        this._theEventPublisher.MobKilledWithScroll += new System.EventHandler(this._theEventPublisher_MobKilledWithScroll);
    }

    void _theEventPublisher_MobKilledWithScroll(object sender, System.EventArgs e)
    {
        this.MobsKilledWithScroll++;
    }

    void _theEventPublisher_MobKilledWithPoision(object sender, System.EventArgs e)
    {
        this.MobsKilledWithPoision++;
    }

    void _theEventPublisher_ItemFound(object sender, ItemFoundEventArgs e)
    {
        // Counts events without looking at their contents.
        ItemsFound++;
    }

    void _theEventPublisher_BestMatchesInTenSeconds(object sender, EventArgs<int> e)
    {
        // Overwrites rather than keeping a maximum, so the last reported value stands.
        BestMatchesInTensconds = e.TheValue;
    }

    void _theEventPublisher_RoomComponentJumped(object sender, EventArgs<RoomComponent> e)
    {
        // A boss counts in both MobsJumped and BossesJumped; component types other than mobs and
        // chests count nowhere.
        if (e.TheValue is RoomMob)
        {
            MobsJumped++;
            if (((RoomMob)e.TheValue)._baseMob.IsBoss)
            {
                BossesJumped++;
            }
        }
        if (e.TheValue is RoomChest)
        {
            ChestsJumped++;
        }
    }

    void _theEventPublisher_RoomComponentComplete(object sender, RoomComponentCompleteEventArgs e)
    {
        // Incremented for every completed component, before the type checks.
        totalComponentsComplete++;

        if(e.ComponentCompleted is RoomMob)
        {
            MobsKilled++;
            // CompleteTime must be strictly under 5, so 4.9 counts and 5 does not; one mob can
            // count in both this tally and the armoured one.
            if(e.CompleteTime < 5 && ((RoomMob)e.ComponentCompleted)._baseMob.IsRanged)
            {
                RangedMobsKilledInTen++;
            }
            // Armoured means PhysicalModifier below 0.99, so 0.5 counts and 1.0 does not.
            if (e.CompleteTime < 5 && ((RoomMob)e.ComponentCompleted)._baseMob.PhysicalModifier < .99f)
            {
                ArmouredMobsKilledInTen++;
            }
        }
        if (e.ComponentCompleted is RoomChest)
        {
            ChestsOpened++;
            // Chests use a tighter threshold, strictly under 3.
            if (e.CompleteTime < 3)
            {
                ChestsOpenedInTen++;
            }
        }
    }


    public void NotifyLevelEnd()
    {
        // Takes a snapshot of the director's values at the moment of the call.
        FinalPoints = _theDirector._scoreTracker.CurrentScore; 
        TimeSpent = Convert.ToInt32(_theDirector.TotalTimeSpent);
    }

    void _theEventPublisher_LongMatch(object sender, EventArgs<int> e)
    {
        // Only lengths 4 and 5 are tallied; any other length is ignored.
        if(e.TheValue == 4)
            FourInARows++;

        if(e.TheValue == 5)
            FiveInARows++;
    }

    void _theEventPublisher_ItemUnlockedByScroll(object sender, EventArgs e)
    {
        ItemsUnlockedByScroll++;
    }

    void _theEventPublisher_TripleStrikeByScroll(object sender, EventArgs e)
    {
        TripleStrikeByScrolls++;
    }

    void _theEventPublisher_MobKilledJustInTime(object sender, EventArgs e)
    {
        MobsKilledJustInTime++;
    }

    void _theEventPublisher_BossMobKilled(object sender, EventArgs e)
    {
        BossMobsKilled++;
    }

    void _theEventPublisher_ChestOpenedWithOnlyKey(object sender, EventArgs e)
    {
        ChestsOpenedWithOnlyKey++;
    }

    void _theEventPublisher_ChestUnlockedWithOneAction(object sender, EventArgs e)
    {
        ChestsUnlockedInOneAction++;
    }

    void _theEventPublisher_FiveWithWildcard(object sender, EventArgs e)
    {
        FivesWithWildcards++;
    }

    void _theEventPublisher_FoodEatenJustInTime(object sender, EventArgs e)
    {
        FoodsEatenJustInTime++;
    }

    void _theEventPublisher_MobKilledUsingOnlyOrbs(object sender, EventArgs e)
    {
        MobsKilledUsingOnlyOrbs++;
    }

    void _theEventPublisher_ArmouredMobKilledWithOnlyOrbsAndStaves(object sender, EventArgs e)
    {
        ArmouredMobsKilledWithOnlySpells++;
    }

    void _theEventPublisher_RangedMobKilledUsingOnlySwordsAndAxes(object sender, EventArgs e)
    {
        RangedMobsKilledWithOnlyWeapons++;
    }

    void _theEventPublisher_MobKilledInOneHit(object sender, EventArgs e)
    {
        MobsKilledInOneHit++;
    }

    void _theEventPublisher_ChainPerformed(object sender, EventArgs<int> e)
    {
        // Keeps the largest value seen; the field starts at 0, so negative values never register.
        HighestChain = Mathf.Max(HighestChain, e.TheValue);
    }

    void _theEventPublisher_ItemUsed(object sender, EventArgs<InactiveInventoryItem> e)
    {
        // Every use counts here, while the tallies below classify by the first effect only, so
        // effects must hold at least one entry.
        ItemsUsed++;

        if (e.TheValue.effects[0] is FoodEffect)
        {
            FoodUses++;
        }

        // Only a damage effect whose AttackType is Axe counts as an axe use.
        if (e.TheValue.effects[0] is DamageEffect && (e.TheValue.effects[0] as DamageEffect).AttackType == AttackType.Axe)
        {
            AxeUses++;
        }

        // A board-transform effect counts as a scroll use.
        if(e.TheValue.effects[0] is BoardTransformEffect)
        {
            ScrollsUsed++;
        }
    }

    void _theEventPublisher_SpeedChanged(object sender, EventArgs<int> e)
    {
        HighestSpeed = Mathf.Max(HighestSpeed, e.TheValue);
    }

    void _theEventPublisher_MatchPerformed(object sender, MatchPerformedEventArgs e)
    {
        // TotalMatches counts events while the per-type tallies add e.Amount, so a five-block
        // Sword match adds 1 here and 5 to SwordsMatched; a type not listed only bumps
        // TotalMatches.
        TotalMatches++;
        if (e.MatchedType == BlockType.Sword) SwordsMatched += e.Amount;
        if (e.MatchedType == BlockType.Ring) StavesMatched += e.Amount;
        if (e.MatchedType == BlockType.Key) KeysMatched += e.Amount;
        if (e.MatchedType == BlockType.Wood) WoodMatched += e.Amount;
        if (e.MatchedType == BlockType.Stone) StoneMatched += e.Amount;
        if (e.MatchedType == BlockType.Item) BackpacksMatched += e.Amount;
        if (e.MatchedType == BlockType.Boots) BootsMatched += e.Amount;
    }
    void _theEventPublisher_MultiMatchPerformed(object sender, EventArgs<int> e)
    {
        // Only counts of 2 and 3 are tallied.
        if (e.TheValue == 2) DoubleStrikes++;
        if (e.TheValue == 3) TripleStrikes++;
    }
    void _theEventPublisher_ExpGained(object sender, EventArgs<int> e)
    {
        ExpGained += e.TheValue;
    }
    void _theEventPublisher_GoldGained(object sender, EventArgs<KeyValuePair<RewardSource, int>> e)
    {
        // Split by source: Objective gold goes to ObjectiveGold and every other source to
        // CorridorGold, and the analytics later report both and their sum.
        if (e.TheValue.Key == RewardSource.Objective)
        {
            ObjectiveGold += e.TheValue.Value;
        }
        else
        {
            CorridorGold += e.TheValue.Value;
        }
    }
    void _theEventPublisher_WoodGained(object sender, EventArgs<int> e)
    {
        WoodGained += e.TheValue;
    }
    void _theEventPublisher_StoneGained(object sender, EventArgs<int> e)
    {
        StoneGained += e.TheValue;
    }

    void OnDestroy()
    {
    }

}
