/*
 * Holds one objective's settings and checks it against a run. Create fills every field except
 * _isComplete, which starts false. IsObjectiveComplete looks up the tracker counter named in
 * _statName and compares it with _target. The stat is found by reflection when the check runs, so
 * which counter an objective watches is set by data, not by code.
 */
using System;
using System.Reflection;

/// <summary>
/// A goal for one run: the run's LevelStatTracker counter named _statName must reach _target. It
/// shows from rank AtRank up; a rank-unlock objective completes AtRank when met.
/// </summary>
[Serializable]
public class Objective {
    public int _objectiveIndex;
    public string _objectiveName;
    public string _objectiveDescription;
    public string _spriteName;
    public Rank _atRank;
    public bool _isRankUnlock;
    public bool _isComplete;
    /// <summary>
    /// Must be the exact name of a public field of LevelStatTracker that holds an int, since
    /// IsObjectiveComplete finds it with GetField and unboxes it with an int cast.
    /// </summary>
    public string _statName;
    public int _target;
    public int _goldReward;
    public int _woodReward;
    public int _stoneReward;
    public int _expReward;

    public int ObjectiveIndex {
        get { return _objectiveIndex; }
    }

    public string ObjectiveName {
        get { return _objectiveName; }
    }

    public string SpriteName {
        get { return _spriteName; }
    }

    public Rank AtRank {
        get { return _atRank; }
    }

    public int GoldReward {
        get { return _goldReward; }
    }

    public int WoodReward {
        get { return _woodReward; }
    }

    public int StoneReward {
        get { return _stoneReward; }
    }

    public int ExpReward {
        get { return _expReward; }
    }

    public bool IsObjectiveComplete(LevelStatTracker tracker) {
        // Reaching the target is enough: with _target 10, a counter of 10 or 11 returns true and 9
        // returns false. The field is looked up again on every call, so a mismatched name only
        // shows up here, at run time.
        FieldInfo counter = typeof(LevelStatTracker).GetField(_statName);
        return (int)counter.GetValue(tracker) >= _target;
    }

    public static Objective Create(int objectiveIndex, string objectiveName, string objectiveDescription, string spriteName, Rank atRank, bool isRankUnlock, string statName, int target, int goldReward, int woodReward, int stoneReward, int expReward) {
        Objective objective = new Objective();
        objective._objectiveIndex = objectiveIndex;
        objective._objectiveName = objectiveName;
        objective._objectiveDescription = objectiveDescription;
        objective._spriteName = spriteName;
        objective._atRank = atRank;
        objective._isRankUnlock = isRankUnlock;
        objective._statName = statName;
        objective._target = target;
        objective._goldReward = goldReward;
        objective._woodReward = woodReward;
        objective._stoneReward = stoneReward;
        objective._expReward = expReward;
        return objective;
    }
}
