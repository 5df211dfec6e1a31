/*
 * Defines event argument types and a MonoBehaviour that acts as the game's event hub. Code
 * elsewhere calls the Fire methods, which build the arguments and raise the matching C# event to
 * each attached handler in turn. Most Fire methods skip raising when nothing is subscribed, and
 * two of them also log that. Handlers run synchronously inside the Fire call, so an exception in
 * one stops the rest and reaches the caller. The sender is usually the publisher, but some methods
 * pass the player, the game director or null, and many pass null instead of EventArgs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// Wraps the list of damage rolls from an attack; the list is held by reference.
/// </summary>
public class PlayerAttackEventArgs : EventArgs
{
    public List<DamageRoll> rolls;

    public PlayerAttackEventArgs(List<DamageRoll> damageDealt)
    {
        rolls = damageDealt;
    }
}

/// <summary>
/// Payload for a collected resource; source defaults to Other when the caller omits it.
/// </summary>
public class ResourceCollectedEventArgs : EventArgs
{
    public int amount;
    public ResourceType resourceType;
    public RewardSource source;

    public ResourceCollectedEventArgs(int amount, ResourceType resourceType, RewardSource source = RewardSource.Other)
    {
        this.amount = amount;
        this.resourceType = resourceType;
        this.source = source;
    }

}


/// <summary>
/// Carries where an item was found along with the item itself.
/// </summary>
public class ItemFoundEventArgs : EventArgs
{
    public Vector3 Location;
    public InactiveInventoryItem Item;


    public ItemFoundEventArgs(Vector3 location, InactiveInventoryItem item)
    {
        Location = location;
        Item = item;
    }
}

/// <summary>
/// Holds a combo's base experience, a percentage modifier and, in amount, the number of swipes.
/// </summary>
public class ComboEndedArgs : EventArgs
{
    public int baseExperience;
    public int experiencePercentageModifier;
    public int amount;

    public ComboEndedArgs(int baseXP, int percentage, int numberOfSwipes)
    {
        this.baseExperience = baseXP;
        this.experiencePercentageModifier = percentage;
        amount = numberOfSwipes;
    }

}

/// <summary>
/// Each pair links a potion effect with an integer value.
/// </summary>
public class PotionQuaffedEventArgs : EventArgs
{
    public List<KeyValuePair<PotionEffect, int>> effect;

    public PotionQuaffedEventArgs(List<KeyValuePair<PotionEffect, int>> newEffect)
    {
        effect = newEffect;
    }

}

/// <summary>
/// Subscribers attach with += and detach with -=. A handler that stays attached keeps its target
/// object referenced by this publisher.
/// </summary>
public class EventPublisher : MonoBehaviour
{

    /// <summary>
    /// Raised through FirePlayerDismissedLevelEnd with an empty EventArgs.
    /// </summary>
    public event EventHandler PlayerDismissedLevelEnd;

    /// <summary>
    /// Raised by FireMobAttack, carrying the attack amount.
    /// </summary>
    public event EventHandler<EventArgs<int>> PlayerAttacked;
    public event EventHandler PlayerStatsUpdated;

    public event EventHandler<SpecialTileHandledEventArgs> SpecialTileHandled;

    public event EventHandler<PotionQuaffedEventArgs> PotionQuaffed;

    public event EventHandler<EventArgs<int>> SwipePerformed;

    public event EventHandler<ComboEndedArgs> ComboEnded;

    public event EventHandler<ResourceCollectedEventArgs> ResourceCollected;

    /// <summary>
    /// PlayerAttackCommand and PlayerAttack are raised by separate Fire methods, each with a fresh
    /// AttackCommandEventArgs.
    /// </summary>
    public event EventHandler<AttackCommandEventArgs> PlayerAttackCommand;

    public event EventHandler<AttackCommandEventArgs> PlayerAttack;

    public event EventHandler<AttackCommandEventArgs> PlayerDirectAttackCommand;

    public event EventHandler<AttackCommandEventArgs> PlayerDirectAttack;

    /// <summary>
    /// The three input-mode events are raised with null args, so handlers must not read them.
    /// </summary>
    public event EventHandler DisableInput;
    public event EventHandler SetGuiOnlyInput;
    public event EventHandler EnableInput;

    public event EventHandler<EventArgs<int>> ShieldBoost;

    public event EventHandler<BackpackPickupEventArgs> BackpackPickup;

    public event EventHandler TurnComplete;

    public event EventHandler<ItemFoundEventArgs> ItemFound;

    public event EventHandler<EventArgs<InactiveRoomMob>> ProjectileHit;

    public event EventHandler<EventArgs<FoodEffect>> FoodEaten;

    public event EventHandler<EventArgs<BlockType>> BlockTapped;

    public event EventHandler<EventArgs<int>> LongMatch;

    public event EventHandler<EventArgs<int>> MultiMatchPerformed;

    /// <summary>
    /// Raised by FireMatch; LongMatch and MultiMatchPerformed carry integers from their own Fire
    /// methods.
    /// </summary>
    public event EventHandler<MatchPerformedEventArgs> MatchPerformed;

    public event EventHandler<EventArgs<int>> StoneGained;
    public event EventHandler<EventArgs<int>> WoodGained;
    /// <summary>
    /// The gold payload pairs the reward source with the amount.
    /// </summary>
    public event EventHandler<EventArgs<KeyValuePair<RewardSource, int>>> GoldGained;
    public event EventHandler<EventArgs<int>> ExpGained;

    public event EventHandler<EventArgs<int>> ScoreGained;

    public event EventHandler<EventArgs<int>> SpeedChanged;

    public event EventHandler<EventArgs<InactiveInventoryItem>> ItemUsed;

    public event EventHandler<EventArgs<int>> ChainPerformed;

    /// <summary>
    /// The events from here to TwoHundredDamageWithOneAttack are raised with null args, except
    /// MobKilled, which carries the killed mob.
    /// </summary>
    public event EventHandler MobKilledInOneHit;

    public event EventHandler RangedMobKilledUsingOnlySwordsAndAxes;

    public event EventHandler ArmouredMobKilledWithOnlyOrbsAndStaves;

    public event EventHandler MobKilledUsingOnlyOrbs;

    public event EventHandler FoodEatenJustInTime;

    public event EventHandler FiveWithWildcard;

    public event EventHandler ChestUnlockedWithOneAction;

    public event EventHandler ChestOpenedWithOnlyKey;

    public event EventHandler BossMobKilled;

    public event EventHandler MobKilledJustInTime;

    public event EventHandler TripleStrikeByScroll;

    public event EventHandler ItemUnlockedByScroll;

    public event EventHandler MobKilledWithScroll;

    public event EventHandler MobKilledWithPoision;

    public event EventHandler ScoredTenMilAtDungeonMaster;

    public event EventHandler ScoredTenMilAtExplorer;

    public event EventHandler ScoreTenMil;

    public event EventHandler<EventArgs<InactiveRoomMob>> MobKilled;

    public event EventHandler TreantKilled;

    public event EventHandler TenChain;

    public event EventHandler TenMilWithAllPotions;

    public event EventHandler TwoHundredDamageWithOneAttack;

    /// <summary>
    /// Payload carries the component and a time value.
    /// </summary>
    public event EventHandler<RoomComponentCompleteEventArgs> RoomComponentComplete;


    public event EventHandler<EventArgs<RoomComponent>> RoomComponentJumped;

    public event EventHandler<EventArgs<int>> BestMatchesInTenSeconds;

    public event EventHandler<EventArgs<RoomComponent>> RoomComponentSpawned;

    /// <summary>
    /// This is the pattern most Fire methods use: raise only when at least one handler is attached,
    /// since invoking a null event delegate throws.
    /// </summary>
    public void FireRoomComponentSpawned(RoomComponent spawned)
    {
        if (RoomComponentSpawned != null)
        {
            RoomComponentSpawned(this, new EventArgs<RoomComponent>(spawned));
        }
    }

    /// <summary>
    /// Logs instead of returning silently when no handler is attached.
    /// </summary>
    public void FirePlayerDismissedLevelEnd()
    {
        if (PlayerDismissedLevelEnd == null)
        {
            Debug.Log("No subcribers for FirePlayerDismissedLevelEnd");
            return;
        }
        PlayerDismissedLevelEnd(this, new System.EventArgs());
    }

    /// <summary>
    /// Raises PlayerAttacked with the attack amount.
    /// </summary>
    internal void FireMobAttack(int amount)
    {
        if (PlayerAttacked == null)
        {
            Debug.Log("No subcribers for FireMobAttack");
            return;
        }

        PlayerAttacked(this, new EventArgs<int>(amount));
    }

    /// <summary>
    /// The sender is the player, not the publisher, and the args are null, so handlers must cast
    /// the sender to reach the player.
    /// </summary>
    internal void FirePlayerStatsUpdated(Player thePlayer)
    {

        if (PlayerStatsUpdated != null)
        {
            PlayerStatsUpdated(thePlayer, null);
        }
    }

    /// <summary>
    /// Packs the tile's x and y coordinates into SpecialTileHandledEventArgs.
    /// </summary>
    internal void FireSpecialTileHandled(int x, int y)
    {
        if (SpecialTileHandled != null)
        {
            SpecialTileHandled(this, new SpecialTileHandledEventArgs(x, y));
        }
    }

    /// <summary>
    /// The effect list is handed to the args by reference.
    /// </summary>
    internal void FirePotionQuaffed(List<KeyValuePair<PotionEffect, int>> effect)
    {
        if (PotionQuaffed != null)
        {
            PotionQuaffed(this, new PotionQuaffedEventArgs(effect));
        }
    }

    internal void FireSwipe()
    {
    }

    /// <summary>
    /// The amount argument lands in ComboEndedArgs.amount as the swipe count.
    /// </summary>
    internal void FireComboEnded(int baseXP, int percentage, int amount)
    {
        if (ComboEnded != null)
        {
            ComboEnded(this, new ComboEndedArgs(baseXP, percentage, amount));
        }
    }

    /// <summary>
    /// Raised with null args, so handlers that switch input mode get no data.
    /// </summary>
    internal void FireDisableInput()
    {
        if (DisableInput != null)
        {
            DisableInput(this, null);
        }
    }

    internal void FireEnableInput()
    {
        if (EnableInput != null)
        {
            EnableInput(this, null);
        }
    }

    internal void FireGuiOnlyInput()
    {

        if (SetGuiOnlyInput != null)
        {
            SetGuiOnlyInput(this, null);
        }
    }

    /// <summary>
    /// Forwards the caller's args object unchanged, so every handler sees the same instance.
    /// </summary>
    internal void FireResourceCollected(ResourceCollectedEventArgs resourceCollectedEventArgs)
    {
        if (ResourceCollected != null)
        {
            ResourceCollected(this, resourceCollectedEventArgs);
        }
    }

    /// <summary>
    /// Carries no data; the args are null.
    /// </summary>
    internal void FireTurnComplete()
    {
        if (TurnComplete != null)
        {
            TurnComplete(this, null);
        }
    }

    /// <summary>
    /// This and the next three gain methods invoke the event without a null check, so at least one
    /// handler must be attached or a NullReferenceException is thrown. The director is passed as
    /// sender.
    /// </summary>
    internal void FireWoodGained(GameDirector gameDirector, EventArgs<int> eventArgs)
    {
        WoodGained(gameDirector, eventArgs);
    }

    internal void FireStoneGained(GameDirector gameDirector, EventArgs<int> eventArgs)
    {
        StoneGained(gameDirector, eventArgs);
    }

    internal void FireGoldGained(GameDirector gameDirector, EventArgs<KeyValuePair<RewardSource, int>> eventArgs)
    {
        GoldGained(gameDirector, eventArgs);
    }

    internal void FireExpGained(GameDirector gameDirector, EventArgs<int> eventArgs)
    {
        ExpGained(gameDirector, eventArgs);
    }

    internal void FireScoreGained(GameDirector gameDirector, EventArgs<int> eventArgs)
    {

    }

    /// <summary>
    /// Raises SpeedChanged with the director as sender and no null check; FireSpeedChanged raises
    /// the same event with the publisher as sender after a check.
    /// </summary>
    internal void FireSpeedGained(GameDirector gameDirector, EventArgs<int> eventArgs)
    {
        SpeedChanged(gameDirector, eventArgs);
    }

    internal void FirePlayerAttackCommand(AttackSource source, int modifier, MatchSource mSource)
    {
        if (PlayerAttackCommand != null)
        {
            PlayerAttackCommand(this, new AttackCommandEventArgs(source, modifier, mSource));
        }
    }

    internal void FirePlayerAttack(AttackSource source, int modifier, MatchSource mSource)
    {
        if (PlayerAttack != null)
        {
            PlayerAttack(this, new AttackCommandEventArgs(source, modifier, mSource));
        }
    }

    /// <summary>
    /// Raised with a null sender.
    /// </summary>
    internal void FireShieldBoost(int amount)
    {
        if (ShieldBoost != null)
        {
            ShieldBoost(null, new EventArgs<int>(amount));
        }
    }

    /// <summary>
    /// Parameters arrive as location then amount, but the args constructor takes amount first; the
    /// sender is null.
    /// </summary>
    public void FireBackpackPickup(Vector3 location, int amount)
    {
        if (BackpackPickup != null)
        {
            BackpackPickup(null, new BackpackPickupEventArgs(amount, location));
        }
    }

    internal void FireItemFound(Vector3 location, InactiveInventoryItem foundItem)
    {
        if (ItemFound != null)
        {
            ItemFound(this, new ItemFoundEventArgs(location, foundItem));
        }
    }

    internal void FireProjectileHit(InactiveRoomMob assailant)
    {
        if (ProjectileHit != null)
        {
            ProjectileHit(this, new EventArgs<InactiveRoomMob>(assailant));
        }
    }

    internal void FireFoodEaten(FoodEffect effect)
    {
        if (FoodEaten != null)
        {
            FoodEaten(this, new EventArgs<FoodEffect>(effect));
        }
    }

    /// <summary>
    /// Payload is the number of matches handled in the current combo.
    /// </summary>
    internal void FireChain(int matchesHandledThisCombo)
    {

        if (ChainPerformed != null)
        {
            ChainPerformed(this, new EventArgs<int>(matchesHandledThisCombo));
        }

    }

    internal void FireMultimatch(int amount)
    {
        if (MultiMatchPerformed != null)
        {
            MultiMatchPerformed(this, new EventArgs<int>(amount));
        }
    }


    /// <summary>
    /// Block type and amount go into MatchPerformedEventArgs.
    /// </summary>
    internal void FireMatch(BlockType matchType, int amount)
    {
        if (MatchPerformed != null)
        {
            MatchPerformed(this, new MatchPerformedEventArgs(matchType, amount));
        }
    }

    internal void FireSpeedChanged(int to)
    {
        if (SpeedChanged != null)
        {
            SpeedChanged(this, new EventArgs<int>(to));
        }
    }

    /// <summary>
    /// Handlers receive the item's base item, not the InventoryItem itself.
    /// </summary>
    internal void FireItemUsed(InventoryItem item)
    {
        if (ItemUsed != null)
        {
            ItemUsed(this, new EventArgs<InactiveInventoryItem>(item._baseItem));
        }
    }

    internal void FireMobKilledInOneHit()
    {

        if (MobKilledInOneHit != null)
        {
            MobKilledInOneHit(this, null);
        }
    }

    internal void FireRangedMobKilledUsingOnlySwordsAndAxes()
    {
        if (RangedMobKilledUsingOnlySwordsAndAxes != null)
        {
            RangedMobKilledUsingOnlySwordsAndAxes(this, null);
        }
    }

    internal void FireArmouredMobKilledWithOnlyOrbsAndStaves()
    {
        if (ArmouredMobKilledWithOnlyOrbsAndStaves != null)
        {
            ArmouredMobKilledWithOnlyOrbsAndStaves(this, null);
        }
    }

    internal void FireMobKilledUsingOnlyOrbs()
    {
        if (MobKilledUsingOnlyOrbs != null)
        {
            MobKilledUsingOnlyOrbs(this, null);
        }
    }

    internal void FireFoodEatenJustInTime()
    {
        if (FoodEatenJustInTime != null)
        {
            FoodEatenJustInTime(this, null);
        }
    }

    internal void FireFiveWithWildcard()
    {
        if (FiveWithWildcard != null)
        {
            FiveWithWildcard(this, null);
        }
    }

    internal void FireChestUnlockedWithOneAction()
    {

        if (ChestUnlockedWithOneAction != null)
        {
            ChestUnlockedWithOneAction(this, null);
        }
    }

    internal void FireChestOpenedWithOnlyKey()
    {
        if (ChestOpenedWithOnlyKey != null)
        {
            ChestOpenedWithOnlyKey(this, null);
        }
    }

    internal void FireBossMobKilled()
    {
        if (BossMobKilled != null)
        {
            BossMobKilled(this, null);
        }
    }

    internal void FireMobKilledJustInTime()
    {
        if (MobKilledJustInTime != null)
        {
            MobKilledJustInTime(this, null);
        }
    }

    internal void FireTripleStrikeByScroll()
    {
        if (TripleStrikeByScroll != null)
        {
            TripleStrikeByScroll(this, null);
        }


    }

    internal void FireItemUnlockedByScroll()
    {
        if (ItemUnlockedByScroll != null)
        {
            ItemUnlockedByScroll(this, null);
        }
    }

    /// <summary>
    /// Payload is the match length.
    /// </summary>
    internal void FireLongMatch(int length)
    {

        if (LongMatch != null)
        {
            LongMatch(this, new EventArgs<int>(length));
        }
    }

    internal void FireMobKilledWithScroll()
    {

        if (MobKilledWithScroll != null)
        {
            MobKilledWithScroll(this, null);
        }
    }

    internal void FireMobKilledWithPoision()
    {

        if (MobKilledWithPoision != null)
        {
            MobKilledWithPoision(this, null);
        }
    }

    internal void FireRoomComponentJumped(RoomComponent component)
    {

        if (RoomComponentJumped != null)
        {
            RoomComponentJumped(this, new EventArgs<RoomComponent>(component));
        }
    }

    /// <summary>
    /// Payload is the match count given by the caller.
    /// </summary>
    internal void FireBestMatchesInTenSeconds(int matchCount)
    {
        if (BestMatchesInTenSeconds != null)
        {
            BestMatchesInTenSeconds(this, new EventArgs<int>(matchCount));
        }
    }

    /// <summary>
    /// Pairs the completed component with a time value.
    /// </summary>
    internal void FireRoomComponentComplete(RoomComponent component, float time)
    {

        if (RoomComponentComplete != null)
        {
            RoomComponentComplete(this, new RoomComponentCompleteEventArgs(component, time));
        }

    }

    /// <summary>
    /// Payload is the tapped block's type.
    /// </summary>
    internal void FireBlockTapped(BlockType blockType)
    {
        if (BlockTapped != null)
        {
            BlockTapped(this, new EventArgs<BlockType>(blockType));
        }
    }


    public void FireScoredTenMilAtDungeonMaster()
    {
        if (ScoredTenMilAtDungeonMaster != null)
        {
            ScoredTenMilAtDungeonMaster(this, null);
        }
    }

    public void FireScoredTenMilAtExplorer()
    {
        if (ScoredTenMilAtExplorer != null)
        {
            ScoredTenMilAtExplorer(this, null);
        }

    }

    public void FireScoreTenMil()
    {
        if (ScoreTenMil != null)
        {
            ScoreTenMil(this, null);
        }

    }

    /// <summary>
    /// Carries the killed mob. The methods from FireScoredTenMilAtDungeonMaster on are public,
    /// while most Fire methods above are internal to the assembly.
    /// </summary>
    public void FireMobKilled(InactiveRoomMob mobType)
    {
        if (MobKilled != null)
        {
            MobKilled(this, new EventArgs<InactiveRoomMob>(mobType));
        }
    }

    public void FireTenChain()
    {
        if (TenChain != null)
        {
            TenChain(this, null);
        }
    }

    public void FireTenMilWithAllPotions()
    {
        if (TenMilWithAllPotions != null)
        {
            TenMilWithAllPotions(this, null);
        }
    }

    public void FireTwoHundredDamageWithOneAttack()
    {
        if (TwoHundredDamageWithOneAttack != null)
        {
            TwoHundredDamageWithOneAttack(this, null);
        }
    }
}
