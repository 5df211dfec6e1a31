/*
 * Stores one rank's data as filled in by Create and orders ranks by RankIndex alone through
 * IsAtLeast.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A dungeon rank. RankIndex runs from 1 while Database.AllRanks is 0-based. Rank 1 is always
/// attained; completing a rank attains the next one (the Database sets Attained).
/// </summary>
[Serializable]
public class Rank {
    public int _rankIndex;
    public string _rankName;
    public string _spriteName;
    public float _scoreModifier;
    public float _collectionRate;
    public List<InactiveRoomMob> _rankMobs;
    public List<InactiveRoomMob> _rankRareMobs;
    public bool _attained;

    public int RankIndex {
        get { return _rankIndex; }
    }

    public string RankName {
        get { return _rankName; }
    }

    public string SpriteName {
        get { return _spriteName; }
    }

    public float ScoreModifier {
        get { return _scoreModifier; }
    }

    public float CollectionRate {
        get { return _collectionRate; }
    }

    public List<InactiveRoomMob> RankMobs {
        get { return _rankMobs; }
    }

    public List<InactiveRoomMob> RankRareMobs {
        get { return _rankRareMobs; }
    }

    public bool Attained {
        get { return _attained; }
    }

    /// <summary>
    /// The comparison is inclusive and uses only the index: rank 3 is at least rank 2 and at least
    /// rank 3, but rank 2 is not at least rank 3.
    /// </summary>
    public bool IsAtLeast(Rank other) {
        return _rankIndex >= other._rankIndex;
    }

    /// <summary>
    /// Leaves _attained false. The mob lists are stored as the same list objects passed in, so
    /// later changes to those lists show up through RankMobs and RankRareMobs.
    /// </summary>
    public static Rank Create(int rankIndex, string rankName, string spriteName, float scoreModifier, float collectionRate, List<InactiveRoomMob> rankMobs, List<InactiveRoomMob> rankRareMobs) {
        Rank rank = new Rank();
        rank._rankIndex = rankIndex;
        rank._rankName = rankName;
        rank._spriteName = spriteName;
        rank._scoreModifier = scoreModifier;
        rank._collectionRate = collectionRate;
        rank._rankMobs = rankMobs;
        rank._rankRareMobs = rankRareMobs;
        return rank;
    }
}
