/*
 * Decides what happens when the overworld character reaches a named nav point. Start reads saved
 * building levels through Sync, which shows the sprite of each restored building and fills
 * currentGuiPrefabs. Each building name maps to its own GUI when its level is nonzero, or to the
 * shared restore GUI when it is zero. Action uses the point's name as the key into that map,
 * spawns the GUI (in landscape, a wide prefab chosen by the GUI's type), primes a restore GUI with
 * the building's first upgrade level, and centers it. A finished restoration saves level 1 and
 * reruns Sync, so the same point then opens the real GUI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OverworldActioner : MonoBehaviour {
    /// <summary>
    /// Building keys are compared with NavPoint names in Action and passed to SerialisationHelper
    /// as saved building names, so each must match both.
    /// </summary>
    public static string Dungeon = "Dungeon";
    public static string Armourer = "Armourer";
    public static string Blacksmith = "Blacksmith";
    public static string Jeweler = "Jeweler";
    public static string Puzzled = "Puzzled";
    public static string Trainer = "Trainer";
    public static string Shieldmaker = "Shieldmaker";


    public OverworldGui restoreGui;
    public OverworldGui blacksmithGui;
    public OverworldGui armourerGui;
    public OverworldGui jewelerGui;
    public OverworldGui trainerGui;
    public OverworldGui puzzleGui;
    public OverworldGui dungeonGui;
    public OverworldGui shieldmakerGui;
    public GameObject UniversalShopGui;

    public GameObject WideTrainer;
    public GameObject WideAlchemist;
    public GameObject WideDungeonRun;

    public tk2dSprite blacksmithSprite;
    public tk2dSprite trainerSprite;
    public tk2dSprite armourerSprite;
    public tk2dSprite jewelerSprite;
    public tk2dSprite puzzleSprite;
    public tk2dSprite shieldmakerSprite;
    public tk2dSprite openDoorSprite;

    public NavPoint doorOpenPoint;
    public bool blacksmithUp, trainerUp, armourerUp, jewelerUp, puzzleUp,dungeonUp, shieldmakerUp;

    /// <summary>
    /// Filled by Sync, and Action looks up NavPoint names here, so Sync must run first; a name with
    /// no entry makes the dictionary indexer throw.
    /// </summary>
    public Dictionary<string, OverworldGui> currentGuiPrefabs = new Dictionary<string, OverworldGui>();
    public Database _theDatabase;
    public LevelTransition transitionPrefab;

	// Use this for initialization
	void Start () {
        _theDatabase = ObjectBroker.Get().Database;
        Sync();
        StartCoroutine(MoveTransitionAway());
	}

    /// <summary>
    /// Waits one frame, then tells any LevelTransition found in the scene to move away; nothing
    /// happens when none is found.
    /// </summary>
    private IEnumerator MoveTransitionAway() {
        yield return 0;
        LevelTransition transition = this.FindObjectOfType<LevelTransition>();
        if (transition != null) {
            transition.MoveAway();
        }
    }

    /// <summary>
    /// Level 0 counts as not restored and any other level counts as up. Rerunning is harmless: each
    /// entry and active flag is overwritten, never added twice.
    /// </summary>
    private void Sync() {
        
        blacksmithUp = (SerialisationHelper.GetBuildingLevel(Blacksmith) == 0) ? false : true;
        armourerUp = (SerialisationHelper.GetBuildingLevel(Armourer) == 0) ? false : true;
        jewelerUp = (SerialisationHelper.GetBuildingLevel(Jeweler) == 0) ? false : true;
        trainerUp = (SerialisationHelper.GetBuildingLevel(Trainer) == 0) ? false : true;
        puzzleUp = (SerialisationHelper.GetBuildingLevel(Puzzled) == 0) ? false : true;
        shieldmakerUp = (SerialisationHelper.GetBuildingLevel(Shieldmaker) == 0) ? false : true;

        bool hasOpenedDoor = SerialisationHelper.GetDoorOpen();
        // The dungeon entry does not depend on any building level.
        currentGuiPrefabs[Dungeon] = dungeonGui;

        blacksmithSprite.gameObject.active = blacksmithUp;
        currentGuiPrefabs[Blacksmith] = (blacksmithUp) ? blacksmithGui : restoreGui;
        
        armourerSprite.gameObject.active = armourerUp;
        currentGuiPrefabs[Armourer] = (armourerUp) ? armourerGui : restoreGui;

        trainerSprite.gameObject.active = trainerUp;
        currentGuiPrefabs[Trainer] = (trainerUp) ? trainerGui : restoreGui;

        jewelerSprite.gameObject.active = jewelerUp;
        currentGuiPrefabs[Jeweler] = (jewelerUp) ? jewelerGui : restoreGui;

        puzzleSprite.gameObject.active = puzzleUp;
        currentGuiPrefabs[Puzzled] = (puzzleUp) ? puzzleGui : restoreGui;

        shieldmakerSprite.gameObject.active = shieldmakerUp;
        currentGuiPrefabs[Shieldmaker] = (shieldmakerUp) ? shieldmakerGui : restoreGui;

        // The door sprite and its nav point are shown or hidden together by the one saved door
        // flag.
        openDoorSprite.gameObject.active = hasOpenedDoor;
        doorOpenPoint.gameObject.active = hasOpenedDoor;
    }

    internal void Action(NavPoint currentTarget) {

        // The open door leads to the endgame scene, picked by orientation, and skips the GUI path
        // entirely.
        if (currentTarget.name == "DoorOpen") {
            LevelTransition ts = (LevelTransition)Instantiate(transitionPrefab);

            if (Locator.Portrait) {
                ts.TransitionToLevelUp("EndgameScene");
            }
            else
                ts.TransitionToLevelUp("EndGameSceneLandscape");
            
            

            return;
        }

        OverworldJukebox.Get().PlayDoorOpen();
        OverworldGui guiToBuild = currentGuiPrefabs[currentTarget.name];
        OverworldGui instantiated = null;
        
        // Portrait copies the mapped prefab itself. Landscape instead instantiates a wide prefab
        // and takes the component of the matching type, so there the mapped prefab only serves to
        // pick the type.
        if (Locator.Portrait) {
            instantiated = (OverworldGui)Instantiate(guiToBuild);
        }
        else {
            // The four shop GUIs are all taken from copies of UniversalShopGui, and only these
            // shop components are explicitly enabled after being fetched.
            if (guiToBuild is BlacksmithGui) {
                instantiated = ((GameObject)Instantiate(UniversalShopGui)).GetComponent<BlacksmithGui>();
                instantiated.enabled = true;
            }
            if (guiToBuild is ShieldmakerGui) {
                instantiated = ((GameObject)Instantiate(UniversalShopGui)).GetComponent<ShieldmakerGui>();
                instantiated.enabled = true;
            }

            if (guiToBuild is JewelerGui) {
                instantiated = ((GameObject)Instantiate(UniversalShopGui)).GetComponent<JewelerGui>();
                instantiated.enabled = true;
            }
            if (guiToBuild is ArmourerGui) {
                instantiated = ((GameObject)Instantiate(UniversalShopGui)).GetComponent<ArmourerGui>();
                instantiated.enabled = true;
            }

            if (guiToBuild is DungeonSelectGui) {
                instantiated = ((GameObject)Instantiate(WideDungeonRun)).GetComponent<DungeonSelectGui>();
            }
            if (guiToBuild is AlchemistGui) {
                instantiated = ((GameObject)Instantiate(WideAlchemist)).GetComponent<AlchemistGui>();
            }
            if (guiToBuild is NewTrainerGui) {
                instantiated = ((GameObject)Instantiate(WideTrainer)).GetComponent<NewTrainerGui>();
            }
            // The restore GUI has no wide variant, so the same prefab is used in both
            // orientations.
            if (guiToBuild is RestoreGui) {
                instantiated = (OverworldGui)Instantiate(guiToBuild);
            }
        }

      

        // The restore GUI is told which building it restores and given an upgrade level: the first
        // entry of that building's upgrade list, or for Puzzled a level built inline with rank
        // AllRanks[4].
        if (instantiated is RestoreGui) {
            RestoreGui restore = instantiated as RestoreGui;
            if (currentTarget.name == Blacksmith) {
                restore.Init(Blacksmith, _theDatabase._blacksmithUpgradeLevels[0]);
            }
            if (currentTarget.name == Armourer) {
                restore.Init(Armourer, _theDatabase._armourerUpgradeLevels[0]);
            }
            if (currentTarget.name == Jeweler) {
                restore.Init(Jeweler, _theDatabase._jewelerUpgradeLevels[0]);
            }
            if (currentTarget.name == Trainer) {
                restore.Init(Trainer, _theDatabase._trainerUpgradeLevels[0]);
            }
            if (currentTarget.name == Puzzled) {
                restore.Init(Puzzled, BuildingUpgradeLevel.Create(1, 1000, 0, 1000, 1, _theDatabase.AllRanks[4]));
            }
            if (currentTarget.name == Shieldmaker) {
                restore.Init(Shieldmaker, _theDatabase._shieldmakerUpgradeLevels[0]);
            }
        }

        // After centering on the main camera, the GUI is placed at x 0, y 0, z -5.
        Helpers.CenterOnScreen(instantiated.gameObject, Camera.main);
        instantiated.transform.SetZ(-5f);
        instantiated.transform.SetX(0);
        instantiated.transform.SetY(0);
        
    }

    /// <summary>
    /// Called when a restore finishes. It marks the building at level 1 so Sync turns its sprite on
    /// and maps it to the real GUI, then refreshes the achievement watcher, which must exist in the
    /// scene.
    /// </summary>
    internal void NotifyRestorationComplete(string _underlyingBuildingName) {
        SerialisationHelper.SetBuildingLevel(_underlyingBuildingName, 1);
        Sync();
        this.FindObjectOfType<OverworldAchievementWatcher>().Refresh();
    }

    /// <summary>
    /// Shows the door without saving anything; the caller stores the flag, as
    /// OverworldScoreCounter.DoDoorCheck does before calling this.
    /// </summary>
    internal void OpenDoor() {
        openDoorSprite.gameObject.active = true;
        doorOpenPoint.gameObject.active = true;
    }
}
