/*
 * Drives the dungeon-select screen: the player picks an attained rank, sees its mobs, modifiers
 * and up to three open objectives, then enters a level. Start picks the starting rank, builds
 * three objective panels and wires the buttons. Every rank change then reruns
 * SyncRankButtonDisplay, SyncMobDisplay and UpdateObjectivePanels, in that order. In portrait, the
 * rank changes with an iTween slide of three name meshes that ends in RankSeekFinished and is
 * guarded by rankSeeking; other layouts switch through a coroutine. Entering builds a
 * LevelDescriptorToken that survives the scene load and carries the chosen rank and objectives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

    public class DungeonSelectGui : OverworldGui
    {
        public Database _theDatabase;
        public ObjectivePanel _objectivePanelPrefab;
        public FingerTappable _enterDungeonButton;
        public FingerTappable _backButton;        
        /// <summary>
        /// Indexed by panel slot; both arrays need at least three entries, since three panels are
        /// always created and tweened.
        /// </summary>
        public Vector3[] objectivePanelStartPositions;
        public Vector3[] objectivePanelTargetPositions;

        /// <summary>
        /// Holds three panels once CreateObjectivePanels has run; slots without an objective are
        /// hidden, not removed.
        /// </summary>
        private List<ObjectivePanel> _currentObjectivePanels = new List<ObjectivePanel>();

        public List<ObjectivePanel> CurrentObjectivePanelPanels
        {
            get { return _currentObjectivePanels; }
            set { _currentObjectivePanels = value; }
        }

        public FingerTappable rankLeftButton;
        public tk2dTextMesh rankLeftMesh;

        public FingerTappable rankRightButton;
        public tk2dTextMesh rankRightMesh;
        
        public tk2dTextMesh rankNameTextMesh;
        public tk2dTextMesh nextRankNameTextMesh;
        public tk2dTextMesh previousRankNameTextMesh;
        /// <summary>
        /// Centre, previous and next slots for the rank name meshes, captured in Start in portrait
        /// only; the slide moves meshes between them.
        /// </summary>
        private Vector3 rankNamePosition;
        private Vector3 previousNamePosition;
        private Vector3 nextNamePosition;

        /// <summary>
        /// RankIndex is one-based: the rank with RankIndex n sits at AllRanks[n - 1], so
        /// AllRanks[RankIndex] is the next rank and AllRanks[RankIndex - 2] the previous one.
        /// </summary>
        public Rank selectedRank;

        public tk2dTextMesh scoreModifierTextMesh;
        public tk2dTextMesh collectionModifierTextMesh;

        public List<tk2dSprite> mobDisplaySprites;
        public List<tk2dTextMesh> mobDisplayTexts;

        /// <summary>
        /// True while a portrait slide runs; MoveToRank sets it and RankSeekFinished clears it, so
        /// taps during the slide are dropped.
        /// </summary>
        private bool rankSeeking;

        /// <summary>
        /// Objectives currently shown, rebuilt on each rank change and handed to the level
        /// descriptor on entry.
        /// </summary>
        public List<Objective> currentObjectives = null;

        public LevelTransition levelTransitionPrefab;

        public tk2dSprite RightChromeReplacement;

        /// <summary>
        /// Set on the first enter tap and not cleared in this class, so repeated taps start only
        /// one transition.
        /// </summary>
        private bool doingTransition = false;

        private void Start()
        {
            _theDatabase = ObjectBroker.Get().Database;

            // In portrait, the saved door state decides whether RightChromeReplacement is shown.
            if(Locator.Portrait)
            {
                bool open = SerialisationHelper.GetDoorOpen();
                RightChromeReplacement.gameObject.active = open;
            }

            // A RankUpToken object marks a newly gained rank: the screen starts one rank lower,
            // and the block at the end of Start then moves up to the new rank.
            if(GameObject.Find("RankUpToken"))
                selectedRank = _theDatabase.GetSecondHighestAvailableRank();
            else
                selectedRank = _theDatabase.GetHighestAvailableRank();

            // Captured before any move, so later resets return meshes to these layout positions.
            if(Locator.Portrait)
            {
                previousNamePosition = previousRankNameTextMesh.transform.position;
                rankNamePosition = rankNameTextMesh.transform.position;
                nextNamePosition = nextRankNameTextMesh.transform.position;
            }

            // Must run after selectedRank is set, because GetObjectives filters by it, and before
            // the tween loop, which reads the panel list.
            CreateObjectivePanels();

            _enterDungeonButton.OnTap += _enterDungeonButtonOnTap;
            _backButton.OnTap += _backButton_OnTap;

            // Each panel slides in over a staggered time: 0.4 s, 0.6 s and 0.8 s for slots 0, 1
            // and 2.
            for (int i = 0; i < _currentObjectivePanels.Count; i++)
            {
                iTween.MoveTo(_currentObjectivePanels[i].gameObject, iTween.Hash("position", objectivePanelTargetPositions[i], "time", 0.4f + 0.2f*i));
            }

            rankLeftButton.OnTap += rankLeftButton_OnTap;
            // Arrow text meshes are cached because SyncRankButtonDisplay recolours them and
            // toggles their colliders.
            rankLeftMesh = rankLeftButton.GetComponent<tk2dTextMesh>();

            rankRightButton.OnTap += rankRightButton_OnTap;
            rankRightMesh = rankRightButton.GetComponent<tk2dTextMesh>();

            SyncRankButtonDisplay();
            SyncMobDisplay();

            // Destroying the token makes the rank-up move happen once; portrait slides after a 0.3
            // s delay, while other layouts switch after 0.4 s with a fanfare and punch effect.
            GameObject rankUpToken = GameObject.Find("RankUpToken");
            if (null != rankUpToken)
            {
                GameObject.Destroy(rankUpToken);
                if (Locator.Portrait)
                    MoveToRank(true, 0.3f);
                else
                    QuickSwitchRank(true, 0.4f);
            }
        }

        /// <summary>
        /// Fills slots 0 to 2 from the first three RankMobs, so each rank needs at least three;
        /// slot 3 shows only the first rare mob and is hidden when the rank has none.
        /// </summary>
        private void SyncMobDisplay()
        {
            for (int i = 0; i < 3; i++)
            {
                var rankMob = selectedRank.RankMobs[i];
                mobDisplaySprites[i].SetSpriteTo(rankMob.SpriteName);
                // SplitText is given 12 in portrait and 9 in landscape; the rare-mob slot uses 8
                // in landscape.
                if (Locator.Portrait)
                    mobDisplayTexts[i].SetText(Helpers.SplitText(rankMob.MobName, 12));
                else
                    mobDisplayTexts[i].SetText(Helpers.SplitText(rankMob.MobName, 9));
            }

            // The count check avoids indexing an empty list; rareMob is then null and the fourth
            // slot is hidden.
            var rareMob = selectedRank.RankRareMobs.Count == 0 ? null : selectedRank.RankRareMobs[0];
            if (rareMob != null)
            {
                mobDisplaySprites[3].gameObject.SetActiveRecursively(true);
                mobDisplayTexts[3].gameObject.SetActiveRecursively(true);
                mobDisplaySprites[3].SetSpriteTo(rareMob.SpriteName);
                if(Locator.Portrait)
                    mobDisplayTexts[3].SetText(Helpers.SplitText(rareMob.MobName, 12));
                else
                    mobDisplayTexts[3].SetText(Helpers.SplitText(rareMob.MobName, 8));
            }
            else
            {
                mobDisplaySprites[3].gameObject.SetActiveRecursively(false);
                mobDisplayTexts[3].gameObject.SetActiveRecursively(false);
            }
        }

        /// <summary>
        /// Both arrows are reset to white and enabled first, then each one is greyed and loses its
        /// collider when no rank lies that way, so no state carries over from the previous rank.
        /// </summary>
        private void SyncRankButtonDisplay()
        {
            rankNameTextMesh.SetText(selectedRank.RankName);
            rankLeftMesh.color = Color.white;
            rankLeftMesh.Commit();
            rankLeftMesh.collider.enabled = true;
            rankRightMesh.color = Color.white;
            rankRightMesh.Commit();
            rankRightMesh.collider.enabled = true;

            // With one-based indexes, nextRank - 1 equals RankIndex: at RankIndex 3, AllRanks[3]
            // is rank 4.
            int nextRank = selectedRank.RankIndex + 1;
            int prevRank = selectedRank.RankIndex - 1;
            // The right arrow locks at RankIndex 10 or above, or when the next rank isn't
            // attained; the index test runs first, so AllRanks isn't read there.
            if(selectedRank.RankIndex >= 10 || !_theDatabase.AllRanks[nextRank -1].Attained)
            {
                //max rank currently unlocked
                rankRightMesh.color = Color.grey;
                rankRightMesh.Commit();
                rankRightMesh.collider.enabled = false;
            }
            else if (Locator.Portrait)
                nextRankNameTextMesh.SetText(_theDatabase.AllRanks[nextRank - 1].RankName);

            // The left arrow locks at the first rank; in portrait, each neighbour name mesh gets
            // new text only while its arrow stays enabled.
            if (selectedRank.RankIndex <= 1)
            {
                rankLeftMesh.color = Color.grey;
                rankLeftMesh.Commit();
                rankLeftMesh.collider.enabled = false;
            }
            else if (Locator.Portrait)
                previousRankNameTextMesh.SetText(_theDatabase.AllRanks[prevRank - 1].RankName);

            // Modifiers are shown with an x suffix; for example, a ScoreModifier of 1.5 reads
            // 1.5x.
            scoreModifierTextMesh.SetText(selectedRank.ScoreModifier + "x");
            collectionModifierTextMesh.SetText(selectedRank.CollectionRate + "x");
        }

        /// <summary>
        /// Refreshes the three existing panels in place and relies on CreateObjectivePanels having
        /// added three entries.
        /// </summary>
        private void UpdateObjectivePanels()
        {
            currentObjectives = GetObjectives();

            for (int i = 0; i < 3; i++)
            {
                bool active = i < currentObjectives.Count;
                if (active)
                {
                    CurrentObjectivePanelPanels[i].gameObject.SetActiveRecursively(true);
                    CurrentObjectivePanelPanels[i].InitialiseToObjective(currentObjectives[i]);
                }
                else
                {
                    CurrentObjectivePanelPanels[i].gameObject.SetActiveRecursively(false);
                }
            }
        }

        /// <summary>
        /// Open objectives for the selected rank: those whose AtRank it is at least and that are
        /// not complete, lowest ObjectiveIndex first, capped at three. The list may hold fewer
        /// objectives or none.
        /// </summary>
        private List<Objective> GetObjectives()
        {
            return _theDatabase.AllObjectives
                .Where(objective => selectedRank.IsAtLeast(objective.AtRank))
                .Where(objective => !objective._isComplete)
                .OrderBy(objective => objective.ObjectiveIndex)
                .Take(3)
                .ToList();
        }

        /// <summary>
        /// Portrait slide; a call made while one is running returns at once. The centre mesh moves
        /// out and a neighbour moves in over 0.4 s, and that tween's oncomplete calls
        /// RankSeekFinished by name on this object with 1 for next or 0 for previous.
        /// </summary>
        private void MoveToRank(bool nextRank, float delay = 0, bool effectOnComplete = false)
        {
            if (rankSeeking)
                return;

            rankSeeking = true;

            OverworldJukebox.Get().PlaySwipe();

            if (nextRank)
            {
                iTween.MoveTo(nextRankNameTextMesh.gameObject, iTween.Hash("position", rankNamePosition, "time", 0.4f, "delay", delay, "oncomplete", "RankSeekFinished", "oncompletetarget", gameObject, "oncompleteparams", 1));
                iTween.MoveTo(rankNameTextMesh.gameObject, iTween.Hash("position", previousNamePosition, "delay", delay, "time", 0.4f));
            }
            else
            {
                iTween.MoveTo(previousRankNameTextMesh.gameObject, iTween.Hash("position", rankNamePosition, "time", 0.4f, "oncomplete", "RankSeekFinished", "oncompletetarget", gameObject, "oncompleteparams", 0));
                iTween.MoveTo(rankNameTextMesh.gameObject, iTween.Hash("position", nextNamePosition, "time", 0.4f));
            }
        }

        /// <summary>
        /// Rank change without a slide, used outside portrait.
        /// </summary>
        private void QuickSwitchRank(bool goingRight, float waitTime = 0)
        {
            StartCoroutine(DoQuickSwitchRank(goingRight, waitTime));
        }

        private System.Collections.IEnumerator DoQuickSwitchRank(bool goingRight, float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            // A positive wait comes only from the rank-up path in Start, which gets the fanfare
            // sound and punch scale; arrow taps pass 0 and get a click.
            if (waitTime > 0)
            {
                OverworldJukebox.Get().PlayPerkTrain();
                iTween.PunchScale(rankNameTextMesh.gameObject, Vector3.one * 4, 0.4f);
            }
            else
            {
                OverworldJukebox.Get().PlayGenericUIClick(0.8f);
            }

            // For example, at RankIndex 4, right picks AllRanks[4] (rank 5) and left picks
            // AllRanks[2] (rank 3).
            if (goingRight)
                selectedRank = _theDatabase.AllRanks[selectedRank.RankIndex];
            else
                selectedRank = _theDatabase.AllRanks[selectedRank.RankIndex - 2];
            
            SyncRankButtonDisplay();
            SyncMobDisplay();
            UpdateObjectivePanels();
        }

        /// <summary>
        /// Public because iTween invokes it by name; goingRight is the oncompleteparams value, 1
        /// after moving to the next rank and 0 after moving to the previous one.
        /// </summary>
        public void RankSeekFinished(int goingRight)       
        {
            rankSeeking = false;
            if (goingRight == 1)
            {
                // The target is read before selectedRank changes, since the index is relative to
                // the current rank. The centre reference is swapped with the previous mesh, which
                // ResetTextMeshPositions then puts in the centre.
                Rank tmpRank = _theDatabase.AllRanks[selectedRank.RankIndex];
                tk2dTextMesh tmpText = rankNameTextMesh;
                rankNameTextMesh = previousRankNameTextMesh;
                previousRankNameTextMesh = tmpText;
                ResetTextMeshPositions();
                selectedRank = tmpRank;
            }
            else
            {
                // Same as the right branch, but the centre reference is swapped with the next
                // mesh.
                Rank tmpRank = _theDatabase.AllRanks[selectedRank.RankIndex - 2];
                tk2dTextMesh tmpText = rankNameTextMesh;
                rankNameTextMesh = nextRankNameTextMesh;
                nextRankNameTextMesh = tmpText;
                ResetTextMeshPositions();
                selectedRank = tmpRank;
            }
            SyncRankButtonDisplay();
            SyncMobDisplay();
            UpdateObjectivePanels();
        }

        /// <summary>
        /// Snaps the swapped meshes back to their slots, with the next mesh one unit right of its
        /// stored slot; called from RankSeekFinished.
        /// </summary>
        private void ResetTextMeshPositions()
        {
            if(Locator.Portrait)
            {
                previousRankNameTextMesh.transform.position = previousNamePosition;
                rankNameTextMesh.transform.position = rankNamePosition;
            }
            nextRankNameTextMesh.transform.position = nextNamePosition + Vector3.right;
        }

        private void rankLeftButton_OnTap(object sender, EventArgs e)
        {
            if (Locator.Portrait)
                MoveToRank(false);
            else
                QuickSwitchRank(false);
        }

        private void rankRightButton_OnTap(object sender, EventArgs e)
        {
            if (Locator.Portrait)
                MoveToRank(true);
            else
                QuickSwitchRank(true);
        }

        /// <summary>
        /// Always makes three panels at the start positions and parents them to this GUI, so they
        /// are destroyed along with it; slots past the objective count are hidden.
        /// </summary>
        private void CreateObjectivePanels()
        {
            currentObjectives = GetObjectives();

            for (int i = 0; i < 3; i++)
            {
                ObjectivePanel panel = (ObjectivePanel)Instantiate(_objectivePanelPrefab, objectivePanelStartPositions[i], Quaternion.identity);
                bool active = i < currentObjectives.Count;
                // Empty slots are still initialised with AllObjectives[0], so every panel holds an
                // objective; AllObjectives must not be empty.
                var objective = active ? currentObjectives[i] : _theDatabase.AllObjectives[0];
                panel.InitialiseToObjective(objective);

                _currentObjectivePanels.Add(panel);

                panel.transform.parent = transform;

                if (i >= currentObjectives.Count)
                {
                    panel.gameObject.SetActiveRecursively(false);
                }
            }
        }

        private void _backButton_OnTap(object sender, EventArgs e)
        {
            CloseGui();
        }

        /// <summary>
        /// Plays the door sound and destroys the GUI; OnDestroy then detaches the enter and back
        /// handlers.
        /// </summary>
        public override void CloseGui()
        {
            OverworldJukebox.Get().PlayDoorClose();
            Destroy(gameObject);
        }

        private void _enterDungeonButtonOnTap(object sender, EventArgs e)
        {
            if (!doingTransition)
            {
                doingTransition = true;
                LevelDescriptorToken ldt = GenerateLevelToken();
                // The token is kept across loads so it survives the scene change that the
                // transition starts.
                DontDestroyOnLoad(ldt.gameObject);
                LevelTransition transition = (LevelTransition)Instantiate(levelTransitionPrefab);

                // Entering at rank 1 sets the very-first-run flag before the load.
                if(selectedRank.RankIndex == 1)
                {
                    SerialisationHelper.SetVeryFirstRun();
                    Debug.Log("Loading Tutorial");
                }

                // Portrait loads the testbed scene; other layouts load WideTestbed.
                if (Locator.Portrait)
                    transition.TransitionToLevelDown("testbed");
                else
                    transition.TransitionToLevelDown("WideTestbed");
            }
        }

        /// <summary>
        /// Builds a new LevelToken GameObject whose descriptor holds the spawn table, the
        /// objectives and the rank.
        /// </summary>
        private LevelDescriptorToken GenerateLevelToken()
        {
            LevelDescriptorToken token =
                new GameObject("LevelToken", typeof (LevelDescriptorToken)).GetComponent<LevelDescriptorToken>();
            var descriptor =
                ScriptableObject.CreateInstance<LevelDescriptor>();
            // ItemKeys and ItemValues pair by index, so both lists must keep the same length and
            // order: Goblin pairs with 0.142 and Chest with 0.05.
            descriptor.ItemKeys = new List<string>()
                {
                    "Goblin","Cobra", "Amoeba", "Pirate", "FireElemental","Wood","Stone","Chest"
                };
            descriptor.ItemValues = new List<float>()
                {
                    0.142f,0.142f,0.142f,0.142f,0.142f,0.102f,0.102f,0.05f
                };

            // Carries the objectives and rank shown at the time of the tap.
            descriptor.LevelObjectives = currentObjectives;
            descriptor.LevelRank = selectedRank;
            token._actual = descriptor;
            return token;
        }

        /// <summary>
        /// Detaches the enter and back handlers that Start added.
        /// </summary>
        private void OnDestroy()
        {
            _enterDungeonButton.OnTap -= _enterDungeonButtonOnTap;
            _backButton.OnTap -= _backButton_OnTap;
        }
    }
