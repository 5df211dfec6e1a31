/*
 * Runs the end-of-level summary for the objectives and starting rank passed to CreateNew. Start
 * marks completed objectives and fires their rewards, shows the final score, stores a new top
 * score, raises the ten-million-point achievement events, builds one panel per objective, reveals
 * the panels in turn, sends rounded analytics and saves the player. The publisher, stat tracker,
 * director, database and player are gathered at the top of Start, and the tracker's counters are
 * read throughout. The two buttons load the overworld scene or the replay scene, and a shared flag
 * lets only the first tap start a transition.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class LevelCompleteNotification : MonoBehaviour
{
    public FingerTappable _OKButton;

    public EventPublisher _myPublisher;
    public LevelStatTracker _statTracker;
    public GameDirector _theDirector;
    public Database _theDatabase;

    public tk2dTextMesh _mobsKilledText;
    public tk2dTextMesh _swipesDoneText;
    public tk2dTextMesh _goldGainedText;
    public tk2dTextMesh _itemsGainedText;

    public tk2dTextMesh _scoreMesh;

    public ObjectivePanel objectivePanelPrefab;
    /// <summary>
    /// Panels in creation order, which matches gameObjectives; the reveal coroutine walks this
    /// list.
    /// </summary>
    public List<ObjectivePanel> thisPanels;

    /// <summary>
    /// World positions, one per objective by index; there must be at least as many entries as
    /// objectives, or CreateObjectivePanels indexes past the end.
    /// </summary>
    public Vector3[] objectivePanelPositions;

    /// <summary>
    /// Set only by CreateNew, before Start reads it.
    /// </summary>
    private List<Objective> gameObjectives;
    public RankUpNotification rankUpNotificationPrefab;

    public Player _thePlayer;
    public LevelTransition levelTransitionPrefab;

    public FingerTappable runAgainButton;
    public tk2dTextMesh proTipText;

    /// <summary>
    /// Rank the level began at, set only by CreateNew; it labels every analytics event and drives
    /// the achievement thresholds.
    /// </summary>
    private Rank StartLevelRank;

    /// <summary>
    /// Latch set by the first tap that starts a scene transition and never cleared, so later taps
    /// skip the transition.
    /// </summary>
    private bool doingTransition;

    



    void Start()
    {
        // References are looked up first because every later step uses them; the steps below then
        // run once, in this order, ending with _thePlayer.Save.
        _myPublisher = (EventPublisher)FindObjectOfType(typeof(EventPublisher));
        _statTracker = (LevelStatTracker)FindObjectOfType(typeof(LevelStatTracker));
        _theDirector = ObjectBroker.Get().StandardGameDirectorOnlyCallIfYouAreSure;
        _theDatabase = ObjectBroker.Get().Database;
        _thePlayer = ObjectBroker.Get().ThePlayer;

        // The replay button starts hidden.
        runAgainButton.gameObject.SetActiveRecursively(false);

        // Has to follow the lookups above, because it writes to the database and fires reward
        // events through the publisher.
        SetObjectiveStatus();

        this._OKButton.OnTap += new System.EventHandler(OKButton_OnTap);
        this.runAgainButton.OnTap += new System.EventHandler(this.runAgainButton_OnTap);

        // Helpers.SplitText breaks the tip into lines, with 33 as the width argument.
        proTipText.SetText(Helpers.SplitText(_theDatabase.GetProTip().Tip, 33));


        int score = _theDirector._scoreTracker.CurrentScore;

        

        
        SetCounterTo(score);
        // Overwrites the tracker's FinalPoints with the score shown here before the lifetime stats
        // read the tracker.
        _statTracker.FinalPoints = score;

        DoScorePersist();

        LifetimeStats.Get().LogLevelEnd(this._statTracker);

        // The rank checks stack: with 12,000,000 points, rank index 8 fires all three events,
        // index 9 the last two, index 10 only FireScoreTenMil, and index 11 none.
        if (this.StartLevelRank.RankIndex <= 8 && score >= 10000000)
        {
            this._myPublisher.FireScoredTenMilAtExplorer();
        }
        if (this.StartLevelRank.RankIndex <= 9 && score >= 10000000)
        {
            this._myPublisher.FireScoredTenMilAtDungeonMaster();
        }
        if (this.StartLevelRank.RankIndex <= 10 && score >= 10000000)
        {
            this._myPublisher.FireScoreTenMil();
        }
        // Independent of rank; requires exactly nine active potions.
        if (this.AllPotionsActive() && score >= 10000000)
        {
            this._myPublisher.FireTenMilWithAllPotions();
        }
        // The panels must exist before the coroutine starts, since it iterates thisPanels.
        CreateObjectivePanels();
        StartCoroutine(EvaulateObjectivePanels());

        LogLevelAnalytics();

        _thePlayer.Save();
    }

    void LogLevelAnalytics()
    {
        // Sends one LevelComplete event per metric, each labelled with the starting rank's name
        // and carrying the value both as text and as a number; counts and times are rounded into
        // coarse buckets first.
        int objectivesComplete = gameObjectives.Count(objective => objective.IsObjectiveComplete(_statTracker));

        int percentComplete = 0;

        // With no objectives, 0f/0f would give NaN, which Convert.ToInt32 rejects with an
        // OverflowException, so the percentage stays 0. Example: 2 of 3 complete gives 66.67,
        // rounded to 67.
        if (gameObjectives.Count() != 0)
            percentComplete = Convert.ToInt32(((objectivesComplete * 1f) / (gameObjectives.Count() * 1f)) * 100);


        Analytics.LogEvent("LevelComplete",StartLevelRank.RankName, "ObjectivesComplete", "" + objectivesComplete, objectivesComplete);

        Analytics.LogEvent("LevelComplete", StartLevelRank.RankName, "ObjectivesCompletePercent", "" + percentComplete, percentComplete);

        Analytics.LogEvent("LevelComplete", StartLevelRank.RankName, "RoomComponents", "" + _statTracker.totalComponentsComplete, _statTracker.totalComponentsComplete);

        // Rounds to the nearest 10, and Mathf.Round sends halves to the even neighbour: 1234
        // becomes 1230 and 125 becomes 120.
        int TotalCorridorGold = Convert.ToInt32(Mathf.Round(_statTracker.CorridorGold / 10f) * 10);

        Analytics.LogEvent("LevelComplete", StartLevelRank.RankName, "CorridorGold", "" + TotalCorridorGold, TotalCorridorGold);

        int TotalObjectiveGold = Convert.ToInt32(Mathf.Round(_statTracker.ObjectiveGold / 10f) * 10);

        Analytics.LogEvent("LevelComplete", StartLevelRank.RankName, "ObectiveGold", "" + TotalObjectiveGold, TotalObjectiveGold);

        // Sum of the two already-rounded figures, not a rounding of the raw total.
        int TotalGold = TotalCorridorGold + TotalObjectiveGold;

        Analytics.LogEvent("LevelComplete", StartLevelRank.RankName, "TotalGold", "" + TotalGold, TotalGold);


        int TotalWood = Convert.ToInt32(Mathf.Round(_statTracker.WoodGained / 10f) * 10);

        Analytics.LogEvent("LevelComplete", StartLevelRank.RankName, "TotalWood", "" + TotalWood, TotalWood);

        int TotalStone = Convert.ToInt32(Mathf.Round(_statTracker.StoneGained / 10f) * 10);

        Analytics.LogEvent("LevelComplete", StartLevelRank.RankName, "TotalStone", "" + TotalStone, TotalStone);


        // Score figures round to the nearest 10,000: 1,234,567 becomes 1,230,000.
        int TotalScore = Convert.ToInt32(Mathf.Round(_theDirector._scoreTracker.CurrentScore / 10000f) * 10000);

        Analytics.LogEvent("LevelComplete", StartLevelRank.RankName, "TotalScore", "" + TotalScore, TotalScore);

        int RunningScore = Convert.ToInt32(Mathf.Round(_theDirector._scoreTracker.runningScore / 10000f) * 10000);

        Analytics.LogEvent("LevelComplete", StartLevelRank.RankName, "RunningScore", "" + RunningScore, RunningScore);

        int MatchingScore = Convert.ToInt32(Mathf.Round(_theDirector._scoreTracker.otherScore / 10000f) * 10000);

        Analytics.LogEvent("LevelComplete", StartLevelRank.RankName, "MatchingScore", "" + MatchingScore, MatchingScore);

        int MobScore = Convert.ToInt32(Mathf.Round(_theDirector._scoreTracker.mobKillScore / 10000f) * 10000);

        Analytics.LogEvent("LevelComplete", StartLevelRank.RankName, "MobScore", "" + MobScore, MobScore);

        int ChestScore = Convert.ToInt32(Mathf.Round(_theDirector._scoreTracker.chestOpenScore / 10000f) * 10000);

        Analytics.LogEvent("LevelComplete", StartLevelRank.RankName, "ChestScore", "" + ChestScore, ChestScore);

        // Time rounds to the nearest 5: 62 becomes 60 and 63 becomes 65.
        int Time = Convert.ToInt32(Mathf.Round(_statTracker.TimeSpent / 5f) * 5);

        Analytics.LogEvent("LevelComplete", StartLevelRank.RankName, "Time", "" + Time, Time);

    }

    void DoScorePersist()
    {
        // Acts only when the score is strictly above the stored top score; an equal or lower score
        // changes nothing. On a new best it writes the top score and leaves a LevelScoreToken
        // holding the old and new values on a GameObject that DontDestroyOnLoad keeps through the
        // next scene load.
        SerialisationHelper h = SerialisationHelper.Get();
        int TopScore = SerialisationHelper.Get().GetTopScore();

        if(_theDirector._scoreTracker.CurrentScore > TopScore)
        {
            GameObject scoreToken = new GameObject();
            LevelScoreToken token = (LevelScoreToken)scoreToken.AddComponent(typeof(LevelScoreToken));

            token.PreviousScore = TopScore;

            token.Score = _theDirector._scoreTracker.CurrentScore;
            h.SetTopScore(_theDirector._scoreTracker.CurrentScore);

            DontDestroyOnLoad(token.gameObject);

        }
    }

    void SetObjectiveStatus()
    {
        // For each objective the tracker's counters satisfy, the objective is marked complete in
        // the database and its rewards are fired. A rank-unlocking objective also marks its rank
        // complete and leaves an empty persistent GameObject named RankUpToken, one per such
        // objective.
        foreach(Objective objective in gameObjectives)
        {
            if(objective.IsObjectiveComplete(this._statTracker))
            {
                Debug.Log(objective.ObjectiveName + " is complete!");
                _theDatabase.SetObjectiveComplete(objective);
                CollectRewards(objective);
                if(objective._isRankUnlock)
                {
                    this._theDatabase.SetRankComplete(objective.AtRank);
                    GameObject rankUpToken = new GameObject("RankUpToken");
                    DontDestroyOnLoad(rankUpToken);
                }
            }
        } 
    }

    /// <summary>
    /// The objective's rewards, as the panel shows them, go the way of any collected resource.
    /// </summary>
    void CollectRewards(Objective objective)
    {
        // All four events fire every time, even for a zero reward, and each is tagged
        // RewardSource.Objective.
        _myPublisher.FireResourceCollected(new ResourceCollectedEventArgs(objective.GoldReward, ResourceType.Gold, RewardSource.Objective));
        _myPublisher.FireResourceCollected(new ResourceCollectedEventArgs(objective.WoodReward, ResourceType.Wood, RewardSource.Objective));
        _myPublisher.FireResourceCollected(new ResourceCollectedEventArgs(objective.StoneReward, ResourceType.Stone, RewardSource.Objective));
        _myPublisher.FireResourceCollected(new ResourceCollectedEventArgs(objective.ExpReward, ResourceType.Experience, RewardSource.Objective));
    }

    IEnumerator EvaulateObjectivePanels()
    {
        // Reveals the panels one at a time in list order. Each panel switches to complete or
        // failed, then waits 0.75 s; a completed rank-unlocking objective also spawns a
        // RankUpNotification and waits 2.75 s more. A one-frame yield ends each step, so three
        // ordinary panels take about 2.25 s plus three frames.
        foreach(ObjectivePanel panel in thisPanels)
        {
            Objective thisObjective = panel.thisObjective;
            

            if (thisObjective.IsObjectiveComplete(_statTracker))
            {
                panel.SwitchToObjectiveComplete();
            }
            else
            {
                panel.SwitchToObjectiveFailed();
            }

            yield return new WaitForSeconds(.75f);


            if(thisObjective.IsObjectiveComplete(_statTracker) && thisObjective._isRankUnlock)
            {

                RankUpNotification notif = (RankUpNotification)Instantiate(this.rankUpNotificationPrefab);
                notif.InitTo(thisObjective.AtRank);

                yield return new WaitForSeconds(2.75f);
            }

            yield return null;

        }
        
    }


    void SetCounterTo(int score)
    {
        // Pads to eight digits, so 12345 shows as 00012345; longer scores show all their digits.
        _scoreMesh.SetText(string.Format("{0:00000000}" , score));
    }

    void CreateObjectivePanels()
    {
        // Creates one panel per objective, places it at the matching objectivePanelPositions entry
        // raised 200 units, parents it under this object and appends it to thisPanels.
        int i = 0;
        foreach(Objective objective in gameObjectives)
        {
            ObjectivePanel thePanel = (ObjectivePanel)Instantiate(objectivePanelPrefab);
            thePanel.transform.parent = this.transform;
            // This is a world position, so it does not depend on the parent set just above.
            thePanel.transform.position = objectivePanelPositions[i] + Vector3.up * 200f;
            thePanel.InitialiseToObjective(objective);
            thePanel.transform.parent = this.transform;
            thisPanels.Add(thePanel);
            i++;
        
        }
    }

    void OnDestroy()
    {
        // A new delegate for the same instance and method compares equal, so this removes the
        // handler added in Start.
        this._OKButton.OnTap -= new System.EventHandler(this.OKButton_OnTap);
    }

    void OKButton_OnTap(object sender, System.EventArgs e)
    {
        // The inventory is copied into the player on every tap, whether or not a transition
        // starts.
        _thePlayer.CurrentInventory = ObjectBroker.Get().InventoryController.GetItemsForSave();

        // Removing the level token makes LevelLoader.GetLevel fall back to its default objectives
        // and first rank the next time a level is built.
        LevelDescriptorToken levelToken = (LevelDescriptorToken)FindObjectOfType(typeof(LevelDescriptorToken));

        if (levelToken != null)
            Destroy(levelToken.gameObject);

        if (doingTransition == false)
        {
            doingTransition = true;
            LevelTransition transition = (LevelTransition)Instantiate(levelTransitionPrefab);
            // The scene name is chosen by screen orientation.
            if(Locator.Portrait)
                transition.TransitionToLevelUp("NewOverworld");
            else
                transition.TransitionToLevelUp("NewOverworldLandscape");
        }
    }

    void runAgainButton_OnTap(object sender, System.EventArgs e)
    {
        // Unlike the OK button, this keeps any LevelDescriptorToken, so LevelLoader.GetLevel
        // builds the next level from the same objectives and rank.
        _thePlayer.CurrentInventory = ObjectBroker.Get().InventoryController.GetItemsForSave();

        if (doingTransition == false)
        {
            doingTransition = true;
            LevelTransition transition = (LevelTransition)Instantiate(levelTransitionPrefab);

            if (Locator.Portrait)
                transition.TransitionToLevelUp("testbed");
            else
                transition.TransitionToLevelUp("WideTestbed");
        }
    }

    bool AllPotionsActive()
    {
        // True only when exactly nine potions are active.
        return SerialisationHelper.GetActivePotions().Count == 9;
    }

    internal static LevelCompleteNotification CreateNew(LevelCompleteNotification prefab, List<Objective> list, Rank rank)
    {
        // The fields are set right after Instantiate, and Unity calls Start later, before the
        // object's first update, so Start sees them; create the screen through this rather than
        // Instantiate alone.
        var newPanel = (LevelCompleteNotification)Instantiate(prefab);
        
        newPanel.gameObjectives = list;
        newPanel.StartLevelRank = rank;

        return newPanel;
    }
}
