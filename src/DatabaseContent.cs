/*
 * Builds the Database's tables in code: twelve item-upgrade tables, the mob pool and ranks,
 * objectives tied to ranks, perks, potions, building tables, pro tips and breaky tiles.
 * Database.Awake calls FillInto only when AllRanks is empty, and every step appends to the
 * Database's lists rather than replacing them. The steps after FillRanks read database.AllRanks by
 * index, so ranks must exist before objectives, potions and buildings are built. Positions carry
 * meaning throughout: an upgrade's level, a rank's index, an objective's id and rank, and a tile's
 * slot all come from where its entry sits.
 */
using System.Collections.Generic;

/// <summary>
/// The data the Database's inspector held, in its plainest working form: four levels of every item
/// upgrade, ten ranks with their mobs, objectives (one rank unlock per rank up to 9, named as
/// RankFixer expects), six perks, nine potions, the building tables (three levels each, four for
/// the trainer), pro tips and the nine breaky tiles.
/// </summary>
public static class DatabaseContent {

    /// <summary>
    /// Costs of item upgrade levels 1 to 4 as gold, nuggets (wood), shards (stone) and crystals
    /// (experience). Level 1 is what a fresh hero starts with.
    /// </summary>
    private static int[][] upgradeCosts = new int[][] {
        new int[] { 0, 0, 0, 0 },
        new int[] { 200, 50, 50, 0 },
        new int[] { 800, 150, 150, 100 },
        new int[] { 2500, 400, 400, 300 }
    };

    /// <summary>
    /// FillRanks must stay before FillObjectives, FillPotions and FillBuildings, which index
    /// AllRanks and would go out of range on an empty list. Because every step appends, a second
    /// call would duplicate every entry.
    /// </summary>
    public static void FillInto(Database database) {
        FillUpgrades(database);
        FillRanks(database);
        FillObjectives(database);
        FillPerks(database);
        FillPotions(database);
        FillBuildings(database);
        FillProTips(database);
        FillBreakyTiles(database);
    }

    private static void FillUpgrades(Database database) {
        // Row i becomes upgrade level i + 1, and the same row goes to all twelve tables, so every
        // upgrade kind costs the same at a given level. Database.GetNextUpgrade finds level n + 1
        // in these tables, so level 4 has no next upgrade.
        for (int i = 0; i < upgradeCosts.Length; i++) {
            int level = i + 1;
            int[] c = upgradeCosts[i];
            database.WeaponTypeUpgrades.Add(WeaponTypeUpgrade.Create(level, c[0], c[1], c[2], c[3]));
            database.WeaponMaterialUpgrades.Add(WeaponMaterialUpgrade.Create(level, c[0], c[1], c[2], c[3]));
            database.WeaponSharpnessUpgrades.Add(WeaponSharpnessUpgrade.Create(level, c[0], c[1], c[2], c[3]));
            database.ArmourTypeUpgrades.Add(ArmourTypeUpgrade.Create(level, c[0], c[1], c[2], c[3]));
            database.ArmourMaterialUpgrades.Add(ArmourMaterialUpgrade.Create(level, c[0], c[1], c[2], c[3]));
            database.ArmourHardnessUpgrades.Add(ArmourHardnessUpgrade.Create(level, c[0], c[1], c[2], c[3]));
            database.RingSettingUpgrades.Add(RingSettingUpgrade.Create(level, c[0], c[1], c[2], c[3]));
            database.RingMaterialUpgrades.Add(RingMaterialUpgrade.Create(level, c[0], c[1], c[2], c[3]));
            database.RingDecorationUpgrades.Add(RingDecorationUpgrade.Create(level, c[0], c[1], c[2], c[3]));
            database.ShieldTypeUpgrades.Add(ShieldTypeUpgrade.Create(level, c[0], c[1], c[2], c[3]));
            database.ShieldMaterialUpgrades.Add(ShieldMaterialUpgrade.Create(level, c[0], c[1], c[2], c[3]));
            database.ShieldSizeUpgrades.Add(ShieldSizeUpgrade.Create(level, c[0], c[1], c[2], c[3]));
        }
    }

    /// <summary>
    /// Each rank meets three regular mobs from a window sliding along the list, and from rank 2 one
    /// boss as its rare mob.
    /// </summary>
    private static void FillRanks(Database database) {
        // Twelve regular mobs. Rank i + 1 takes indices i to i + 2, so the tenth rank ends on
        // index 11, the last entry; adding a rank would need another mob here. The third argument
        // is true only in the bosses list.
        List<InactiveRoomMob> mobs = new List<InactiveRoomMob>() {
            InactiveRoomMob.Create("Goblin", "Goblin", false, false, 1f),
            InactiveRoomMob.Create("Cobra", "Cobra", false, false, 1f),
            InactiveRoomMob.Create("Amoeba", "Amoeba", false, false, 1f),
            InactiveRoomMob.Create("Pirate", "Pirate", false, false, 1f),
            InactiveRoomMob.Create("FireElemental", "FireElemental", false, true, 1f),
            InactiveRoomMob.Create("Skeleton", "Skeleton", false, false, 0.8f),
            InactiveRoomMob.Create("Archer", "Archer", false, true, 1f),
            InactiveRoomMob.Create("Knight", "Knight", false, false, 0.6f),
            InactiveRoomMob.Create("Mage", "Mage", false, true, 1f),
            InactiveRoomMob.Create("Golem", "Golem", false, false, 0.5f),
            InactiveRoomMob.Create("Wraith", "Wraith", false, true, 0.9f),
            InactiveRoomMob.Create("Bat", "Bat", false, false, 1f)
        };
        List<InactiveRoomMob> bosses = new List<InactiveRoomMob>() {
            InactiveRoomMob.Create("Ogre", "Ogre", true, false, 0.8f),
            InactiveRoomMob.Create("Sorcerer", "Sorcerer", true, true, 1f),
            InactiveRoomMob.Create("Dragon", "Dragon", true, true, 0.6f)
        };
        // The pool holds the regular mobs first and the three bosses after them, each object
        // shared with the rank lists below.
        database._allRoomMobs.AddRange(mobs);
        database._allRoomMobs.AddRange(bosses);

        string[] rankNames = {
            "Novice", "Wayfarer", "Vagabond", "Crawler", "Scout",
            "Questor", "Adventurer", "Explorer", "Dungeon Master", "Legend"
        };
        // Worked cases: rank 1 (i = 0) gets Goblin, Cobra and Amoeba and no rare mob. Rank 10 (i =
        // 9) gets Golem, Wraith and Bat, plus bosses[8 % 3], the Dragon. Bosses cycle from rank 2:
        // Ogre, Sorcerer, Dragon, then Ogre again at rank 5.
        for (int i = 0; i < rankNames.Length; i++) {
            var rankMobs = new List<InactiveRoomMob>() { mobs[i], mobs[i + 1], mobs[i + 2] };
            var rareMobs = new List<InactiveRoomMob>();
            if (i > 0) {
                rareMobs.Add(bosses[(i - 1) % bosses.Count]);
            }
            // The index passed is 1-based, matching Database's AllRanks[i] having RankIndex i + 1.
            // For rank 10 the two derived numbers are 1 + 0.5 * 9 = 5.5 and 19 / 10 = 1.9.
            database.AllRanks.Add(Rank.Create(i + 1, rankNames[i], "Rank" + (i + 1), 1f + 0.5f * i, (10 + i) / 10f, rankMobs, rareMobs));
        }
    }

    /// <summary>
    /// Three objectives per rank, the first of ranks 1 to 9 being that rank's unlock. Each row is
    /// name, description, LevelStatTracker counter, target.
    /// </summary>
    private static void FillObjectives(Database database) {
        // Position decides everything: rows i to i + 2 belong to rank i / 3 + 1. With thirty rows,
        // the last rank reached is 10, and a thirty-first row would ask for AllRanks[10] and fail.
        // The target column must parse as an integer.
        string[][] rows = new string[][] {
            new[] { "Learn to Play", "Make 10 matches", "TotalMatches", "10" },
            new[] { "Swordplay", "Match 15 swords", "SwordsMatched", "15" },
            new[] { "Woodcutter", "Match 15 wood", "WoodMatched", "15" },

            new[] { "Master Wayfarer", "Defeat 10 monsters", "MobsKilled", "10" },
            new[] { "Stonecutter", "Match 15 stone", "StoneMatched", "15" },
            new[] { "Double Up", "Make 3 double matches", "DoubleStrikes", "3" },

            new[] { "Master Vagabond", "Open 3 chests", "ChestsOpened", "3" },
            new[] { "Keyholder", "Match 20 keys", "KeysMatched", "20" },
            new[] { "Four Square", "Match four in a row twice", "FourInARows", "2" },

            new[] { "Master Crawler", "Defeat 20 monsters", "MobsKilled", "20" },
            new[] { "Staff Work", "Match 30 staves", "StavesMatched", "30" },
            new[] { "Chain Link", "Make a chain of 3", "HighestChain", "3" },

            new[] { "Master Scout", "Score 100000 points", "FinalPoints", "100000" },
            new[] { "Light Feet", "Match 30 boots", "BootsMatched", "30" },
            new[] { "Triple Up", "Make 2 triple matches", "TripleStrikes", "2" },

            new[] { "Master Questor", "Defeat 2 bosses", "BossMobsKilled", "2" },
            new[] { "Packer", "Match 30 backpacks", "BackpacksMatched", "30" },
            new[] { "One Blow", "Defeat 5 monsters in one hit", "MobsKilledInOneHit", "5" },

            new[] { "Master Adventurer", "Defeat 40 monsters", "MobsKilled", "40" },
            new[] { "Five Alive", "Match five in a row twice", "FiveInARows", "2" },
            new[] { "Treasure Seeker", "Open 8 chests", "ChestsOpened", "8" },

            new[] { "Master Explorer", "Score 1000000 points", "FinalPoints", "1000000" },
            new[] { "Long Chain", "Make a chain of 6", "HighestChain", "6" },
            new[] { "Gold Rush", "Collect 2000 gold in corridors", "CorridorGold", "2000" },

            new[] { "DungeonMaster", "Defeat 5 bosses", "BossMobsKilled", "5" },
            new[] { "Swordmaster", "Match 100 swords", "SwordsMatched", "100" },
            new[] { "Chest Hoarder", "Open 15 chests", "ChestsOpened", "15" },

            new[] { "Legendary Score", "Score 5000000 points", "FinalPoints", "5000000" },
            new[] { "Slayer", "Defeat 80 monsters", "MobsKilled", "80" },
            new[] { "Endless Chain", "Make a chain of 10", "HighestChain", "10" }
        };

        for (int i = 0; i < rows.Length; i++) {
            // Examples: i = 12 gives rank 5, and since 12 % 3 is 0, "Master Scout" is that rank's
            // unlock. i = 27 gives rank 10, past the limit of 9, so "Legendary Score" unlocks
            // nothing.
            int rankIndex = i / 3 + 1;
            bool isRankUnlock = i % 3 == 0 && rankIndex <= 9;
            string[] row = rows[i];
            // The id is the row index, so inserting a row shifts the ids of all later ones. The
            // sprite name is "Objective" plus the counter, for example "ObjectiveTotalMatches".
            // The four rewards scale with rank: rank 5 gives 500, 100, 100 and 250.
            database.AllObjectives.Add(Objective.Create(i, row[0], row[1], "Objective" + row[2],
                database.AllRanks[rankIndex - 1], isRankUnlock, row[2], int.Parse(row[3]),
                100 * rankIndex, 20 * rankIndex, 20 * rankIndex, 50 * rankIndex));
        }
    }

    /// <summary>
    /// Each perk makes one value of the BattlefieldFilter better by its percent.
    /// </summary>
    private static void FillPerks(Database database) {
        // The last argument is a signed percent. Cost effects take negative values and damage,
        // chance and time effects positive ones, so each perk is a gain.
        database.AllPerks.Add(Perk.Create("Haggler", "Restoring buildings costs 10% less", 100, 100, 1, PotionEffect.BuildingCost, -10));
        database.AllPerks.Add(Perk.Create("Thrifty", "Building upgrades cost 10% less", 150, 200, 1, PotionEffect.BuildingUpgradeCost, -10));
        database.AllPerks.Add(Perk.Create("Strong Arm", "Weapons deal 10% more damage", 400, 500, 2, PotionEffect.WeaponDamage, 10));
        database.AllPerks.Add(Perk.Create("Keen Eye", "Critical hits are 10% more likely", 500, 700, 2, PotionEffect.CriticalStrikeChance, 10));
        database.AllPerks.Add(Perk.Create("Focus", "Staff effects are 10% more likely", 1000, 1500, 3, PotionEffect.StaffEffectChance, 10));
        database.AllPerks.Add(Perk.Create("Second Wind", "Chain boosts are 20% bigger", 2000, 3000, 4, PotionEffect.ChainBoostTime, 20));
    }

    /// <summary>
    /// One potion per rank from 1 to 9; each raises one value of the BattlefieldFilter and lowers
    /// another, one for the better and one for the worse.
    /// </summary>
    private static void FillPotions(Database database) {
        // Reads ranks[0] to ranks[8], which needs at least nine ranks from FillRanks. Potions 6 to
        // 9 form a loop of upgrade costs: each one's penalty hits the kind the next potion
        // cheapens, from weapon to armour to shield to staff and back to weapon.
        List<Rank> ranks = database.AllRanks;
        database.AllPotions.Add(Potion.Create("Potion of Thrift", "Restoring buildings costs 20% less", "Building upgrades cost 20% more", "Potion1", ranks[0],
            PotionEffect.BuildingCost, -20, PotionEffect.BuildingUpgradeCost, 20));
        database.AllPotions.Add(Potion.Create("Potion of Might", "Weapons deal 20% more damage", "Critical hits are 20% less likely", "Potion2", ranks[1],
            PotionEffect.WeaponDamage, 20, PotionEffect.CriticalStrikeChance, -20));
        database.AllPotions.Add(Potion.Create("Potion of Precision", "Critical hits are 20% more likely", "Weapons deal 20% less damage", "Potion3", ranks[2],
            PotionEffect.CriticalStrikeChance, 20, PotionEffect.WeaponDamage, -20));
        database.AllPotions.Add(Potion.Create("Potion of Sorcery", "Staff effects are 20% more likely", "Chain boosts are 40% smaller", "Potion4", ranks[3],
            PotionEffect.StaffEffectChance, 20, PotionEffect.ChainBoostTime, -40));
        database.AllPotions.Add(Potion.Create("Potion of Haste", "Chain boosts are 40% bigger", "Staff effects are 20% less likely", "Potion5", ranks[4],
            PotionEffect.ChainBoostTime, 40, PotionEffect.StaffEffectChance, -20));
        database.AllPotions.Add(Potion.Create("Potion of Steel", "Weapon upgrades cost 20% less", "Armour upgrades cost 20% more", "Potion6", ranks[5],
            PotionEffect.WeaponUpgradeCost, -20, PotionEffect.ArmourUpgradeCost, 20));
        database.AllPotions.Add(Potion.Create("Potion of Warding", "Armour upgrades cost 20% less", "Shield upgrades cost 20% more", "Potion7", ranks[6],
            PotionEffect.ArmourUpgradeCost, -20, PotionEffect.ShieldUpgradeCost, 20));
        database.AllPotions.Add(Potion.Create("Potion of Bulwark", "Shield upgrades cost 20% less", "Staff upgrades cost 20% more", "Potion8", ranks[7],
            PotionEffect.ShieldUpgradeCost, -20, PotionEffect.StaffUpgradeCost, 20));
        database.AllPotions.Add(Potion.Create("Potion of Gems", "Staff upgrades cost 20% less", "Weapon upgrades cost 20% more", "Potion9", ranks[8],
            PotionEffect.StaffUpgradeCost, -20, PotionEffect.WeaponUpgradeCost, 20));
    }

    /// <summary>
    /// Level 1 is the restoration; MaxUpgradeLevel lets level n sell item upgrades up to n + 1.
    /// Each building needs a higher rank to restore.
    /// </summary>
    private static void FillBuildings(Database database) {
        // The four shops need ranks 1 to 4 in turn. The same Rank object is passed to all of a
        // building's levels.
        AddShopLevels(database._blacksmithUpgradeLevels, database.AllRanks[0]);
        AddShopLevels(database._armourerUpgradeLevels, database.AllRanks[1]);
        AddShopLevels(database._jewelerUpgradeLevels, database.AllRanks[2]);
        AddShopLevels(database._shieldmakerUpgradeLevels, database.AllRanks[3]);

        Rank trainerRank = database.AllRanks[1];
        // Unlike the shops, the trainer's MaxUpgradeLevel equals its own level, from 1 to 4, and
        // all its levels need rank 2.
        database._trainerUpgradeLevels.Add(BuildingUpgradeLevel.Create(1, 300, 0, 100, 1, trainerRank));
        database._trainerUpgradeLevels.Add(BuildingUpgradeLevel.Create(2, 1500, 200, 200, 2, trainerRank));
        database._trainerUpgradeLevels.Add(BuildingUpgradeLevel.Create(3, 4000, 500, 500, 3, trainerRank));
        database._trainerUpgradeLevels.Add(BuildingUpgradeLevel.Create(4, 10000, 1000, 1000, 4, trainerRank));
    }

    private static void AddShopLevels(List<BuildingUpgradeLevel> levels, Rank requiredRank) {
        // Costs are gold, stone, wood. Level n's MaxUpgradeLevel is n + 1, so a shop at level 3
        // sells item upgrades up to 4, the last row of upgradeCosts.
        levels.Add(BuildingUpgradeLevel.Create(1, 200, 0, 100, 2, requiredRank));
        levels.Add(BuildingUpgradeLevel.Create(2, 1500, 200, 200, 3, requiredRank));
        levels.Add(BuildingUpgradeLevel.Create(3, 5000, 500, 500, 4, requiredRank));
    }

    private static void FillProTips(Database database) {
        // Database.GetProTip picks by Random.Range over the count, so this list needs at least one
        // entry.
        database.ProTips.Add(ProTip.Create("Match keys to open chests before you run past them."));
        database.ProTips.Add(ProTip.Create("Matching two or three sets at once scores a double or triple strike."));
        database.ProTips.Add(ProTip.Create("Wood and stone restore and upgrade the buildings in town."));
        database.ProTips.Add(ProTip.Create("Armoured monsters shrug off swords; use your staff on them."));
        database.ProTips.Add(ProTip.Create("Each potion makes one thing better and another worse."));
    }

    private static void FillBreakyTiles(Database database) {
        // The order here is the slot order the Database's AllBreakyTiles comment gives for
        // TileGenerator, so reordering these lines changes which tile each slot holds.
        database.AllBreakyTiles.Add(InactiveBreakyTile.Create("SwordBreaky", BlockType.Sword, "SwordTile"));
        database.AllBreakyTiles.Add(InactiveBreakyTile.Create("RingBreaky", BlockType.Ring, "RingTile"));
        database.AllBreakyTiles.Add(InactiveBreakyTile.Create("KeyBreaky", BlockType.Key, "KeyTile"));
        database.AllBreakyTiles.Add(InactiveBreakyTile.Create("ItemBreaky", BlockType.Item, "ItemTile"));
        database.AllBreakyTiles.Add(InactiveBreakyTile.Create("BootsBreaky", BlockType.Boots, "BootsTile"));
        database.AllBreakyTiles.Add(InactiveBreakyTile.Create("StoneBreaky", BlockType.Stone, "StoneTile"));
        database.AllBreakyTiles.Add(InactiveBreakyTile.Create("WoodBreaky", BlockType.Wood, "WoodTile"));
        database.AllBreakyTiles.Add(InactiveBreakyTile.Create("WildBreaky", BlockType.Wild, "WildTile"));
        database.AllBreakyTiles.Add(InactiveBreakyTile.Create("NullBreaky", BlockType.Null, "NullTile"));
    }
}
