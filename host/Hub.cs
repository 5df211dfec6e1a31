// The hub scene, NewOverworld, as the host's scene loader builds it.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// One clip is loaded for each name, and HubJukebox looks each up by these exact strings; a
    /// name used there but absent here makes the dictionary lookup throw KeyNotFoundException.
    /// </summary>
    static readonly string[] HubSounds = {
        "Jump", "DoorOpen", "DoorClose", "WeaponUpgrade", "ArmourUpgrade", "StaffUpgrade", "UpgradeComplete",
        "BuildingUpgrade", "ListRatchet", "PerkTrain", "PerkSelect", "GenericUiClick", "PotionActivate",
        "PotionDeactivate", "Swipe" };

    static void Hub()
    {
        // Common runs first, then the backdrop goes at z 10, behind the buildings at z 1, the nav
        // points at z 0, the character at -1 and the score and settings button at -2.
        Common();
        Sprite("Hub", "Hub", null, 0f, 0f, 10f);
        Add<Socialite>(Obj("Socialite", null, 0f, 0f));
        Add<OverworldAchievementWatcher>(Obj("OverworldAchievementWatcher", null, 0f, 0f));
        Add<RankFixer>(Obj("RankFixer", null, 0f, 0f));
        HubJukebox();

        OverworldScoreCounter score = Add<OverworldScoreCounter>(Obj("ScoreCounter", null, 0f, 370f, -2f));
        score.scoreMesh = Text("TopScore", "", score.transform, 0f, 0f);

        // The character stands at y -300, below every nav point, and shows the Hero sprite.
        OverworldCharacter character = Add<OverworldCharacter>(Obj("OverworldCharacter", null, 0f, -300f, -1f));
        Add<tk2dSprite>(character.gameObject).SetSprite("Hero");

        // Nav points, named as OverworldActioner's keys, each over its building.
        var points = new Dictionary<string, NavPoint>();
        // Row i of at is the spot of names[i]; for example Blacksmith gets row 2, (-150, 200), the
        // same spot as the BlacksmithBuilding sprite below. The loop runs over names, so at needs
        // at least as many rows.
        float[,] at = { { 0f, -60f }, { 0f, 250f }, { -150f, 200f }, { 150f, 200f }, { 150f, 20f }, { -150f, 20f }, { -150f, -170f }, { 150f, -170f } };
        string[] names = { "Dungeon", "Armourer", "Blacksmith", "Jeweler", "Puzzled", "Trainer", "Shieldmaker", "DoorOpen" };
        for (int i = 0; i < names.Length; i++) {
            // Each point gets a 100 by 100 box and a FingerTappable so touches can land on it; a
            // repeated name would replace the earlier entry in points.
            GameObject point = Obj(names[i], null, at[i, 0], at[i, 1], 0f);
            Box(point, 100f, 100f);
            Add<FingerTappable>(point);
            points[names[i]] = Add<NavPoint>(point);
        }

        // The input handler starts before the actioner hides the closed door, so the door's point
        // is subscribed for when it opens.
        Add<OverworldInputManager>(Obj("OverworldInputManager", null, 0f, 0f));
        OverworldInputHandler handler = Add<OverworldInputHandler>(Obj("OverworldInputHandler", null, 0f, 0f));
        // A 60 by 60 box at the top right makes the settings button touchable.
        handler._settingsButton = Add<FingerTappable>(Sprite("SettingsButton", "Settings", null, 200f, 370f, -2f).gameObject);
        Box(handler._settingsButton.gameObject, 60f, 60f);
        // The settings prefab gets a panel sprite as its child; the wide settings prefab is given
        // nothing here.
        handler._settingsGuiPrefab = Add<SettingsGui>(Engine.Prefab("SettingsGui"));
        Sprite("SettingsPanel", "Settings", handler._settingsGuiPrefab.transform, 0f, 0f);
        handler._wideSettingsGuiPrefab = Add<WideSettingsGui>(Engine.Prefab("WideSettingsGui"));
        handler.character = character;

        OverworldActioner actioner = Add<OverworldActioner>(Obj("OverworldActioner", null, 0f, 0f));
        // Each building sprite shares its x and y with its nav point, one unit behind it; the
        // Puzzled point sits over the Alchemist building and the DoorOpen point over the end door.
        actioner.blacksmithSprite = Sprite("BlacksmithBuilding", "Blacksmith", null, -150f, 200f, 1f);
        actioner.armourerSprite = Sprite("ArmourerBuilding", "Armourer", null, 0f, 250f, 1f);
        actioner.jewelerSprite = Sprite("JewelerBuilding", "Jeweler", null, 150f, 200f, 1f);
        actioner.puzzleSprite = Sprite("AlchemistBuilding", "Alchemist", null, 150f, 20f, 1f);
        actioner.trainerSprite = Sprite("TrainerBuilding", "Trainer", null, -150f, 20f, 1f);
        actioner.shieldmakerSprite = Sprite("ShieldmakerBuilding", "Shieldmaker", null, -150f, -170f, 1f);
        actioner.openDoorSprite = Sprite("EndDoor", "DoorOpen", null, 150f, -170f, 1f);
        // The door's nav point comes from the dictionary, so this key must match its entry in the
        // names array.
        actioner.doorOpenPoint = points["DoorOpen"];
        // Every building's menu, plus the restore and dungeon-select menus, is built by its own
        // builder and handed to the actioner.
        actioner.restoreGui = RestoreMenu();
        actioner.blacksmithGui = BlacksmithMenu();
        actioner.armourerGui = ArmourerMenu();
        actioner.jewelerGui = JewelerMenu();
        actioner.shieldmakerGui = ShieldmakerMenu();
        actioner.dungeonGui = DungeonSelectMenu();
        actioner.trainerGui = TrainerMenu();
        actioner.puzzleGui = AlchemistMenu();
        actioner.transitionPrefab = TransitionPrefab();
    }

    static void HubJukebox()
    {
        OverworldJukebox jukebox = Add<OverworldJukebox>(Obj("OverworldJukebox", null, 0f, 0f));
        // There are three sources, for music, short sounds and upgrade sounds; the music list
        // holds one track, the hub theme.
        jukebox.musicSource = Add<AudioSource>(Obj("Music", jukebox.transform, 0f, 0f));
        jukebox.oneShotSource = Add<AudioSource>(Obj("Sounds", jukebox.transform, 0f, 0f));
        jukebox.itemUpgradeSource = Add<AudioSource>(Obj("UpgradeSounds", jukebox.transform, 0f, 0f));
        jukebox.musicTracks = new List<AudioClip> { Clip("HubTheme") };
        var clips = new Dictionary<string, AudioClip>();
        foreach (string name in HubSounds) {
            clips[name] = Clip(name);
        }
        jukebox.Jump = clips["Jump"];
        jukebox.DoorOpen = clips["DoorOpen"];
        jukebox.DoorClose = clips["DoorClose"];
        jukebox.WeaponUpgrade = clips["WeaponUpgrade"];
        jukebox.ArmourUpgrade = clips["ArmourUpgrade"];
        jukebox.StaffUpgrade = clips["StaffUpgrade"];
        jukebox.UpgradeComplete = clips["UpgradeComplete"];
        jukebox.BuildingUpgrade = clips["BuildingUpgrade"];
        jukebox.ListRatchetClip = clips["ListRatchet"];
        jukebox.perkTrain = clips["PerkTrain"];
        jukebox.perkSelect = clips["PerkSelect"];
        jukebox.GenericUiClick = clips["GenericUiClick"];
        jukebox.PotionActivate = clips["PotionActivate"];
        jukebox.PotionDecativate = clips["PotionDeactivate"];
        jukebox.swipeClip = clips["Swipe"];
    }

    /// <summary>
    /// A menu root with a full-screen backdrop, so touches do not reach the hub behind it.
    /// </summary>
    static GameObject MenuRoot(string name)
    {
        // The root comes from Engine.Prefab; its box is the screen's size, and the backdrop sprite
        // sits at z 1, behind the menu parts placed at z -1.
        GameObject root = Engine.Prefab(name);
        Box(root, Screen.width, Screen.height);
        Sprite("Backdrop", "MenuBackdrop", root.transform, 0f, 0f, 1f);
        return root;
    }

    static RestoreGui RestoreMenu()
    {
        RestoreGui menu = Add<RestoreGui>(MenuRoot("RestoreGui"));
        Transform t = menu.transform;
        // The title is plain text kept in no field; the rank icon sits left of the required-rank
        // text.
        Text("RestoreTitle", "Restore this building?", t, 0f, 200f, -1f);
        menu.requiredRankMesh = Text("RequiredRank", "", t, 40f, 100f, -1f);
        menu.rankSprite = Sprite("RequiredRankIcon", "", t, -60f, 100f, -1f);
        menu.restoreCostDisplay = Currency("RestoreCost", t, 0f, 20f);
        menu.RestoreButton = Button("Restore", "Restore", t, 0f, -100f);
        // GetComponent looks only on the button's own object, so the label must be a tk2dTextMesh
        // there, or this field stays null.
        menu.repairButtonTextMesh = menu.RestoreButton.GetComponent<tk2dTextMesh>();
        menu.BackButton = Button("Back", "Back", t, 0f, -200f);
        // The fade is a separate prefab with a Fade sprite child, not a part of the menu.
        CameraFade fade = Add<CameraFade>(Engine.Prefab("CameraFade"));
        fade.fadeSprite = Sprite("Fade", "Fade", fade.transform, 0f, 0f);
        menu.cameraFadePrefab = fade;
        return menu;
    }

    static DungeonSelectGui DungeonSelectMenu()
    {
        DungeonSelectGui menu = Add<DungeonSelectGui>(MenuRoot("DungeonSelectGui"));
        Transform t = menu.transform;
        menu.RightChromeReplacement = Sprite("RightChrome", "RightChrome", t, 200f, 0f, -1f);
        // Previous, current and next rank names sit side by side at x -160, 0 and 160, with the
        // arrow buttons just outside them at x -200 and 200.
        menu.previousRankNameTextMesh = Text("PreviousRank", "", t, -160f, 300f, -1f);
        menu.rankNameTextMesh = Text("RankName", "", t, 0f, 300f, -1f);
        menu.nextRankNameTextMesh = Text("NextRank", "", t, 160f, 300f, -1f);
        menu.rankLeftButton = Button("RankLeft", "<", t, -200f, 250f);
        menu.rankRightButton = Button("RankRight", ">", t, 200f, 250f);
        menu.scoreModifierTextMesh = Text("ScoreModifier", "", t, -80f, 200f, -1f);
        menu.collectionModifierTextMesh = Text("CollectionModifier", "", t, 80f, 200f, -1f);
        menu.mobDisplaySprites = new List<tk2dSprite>();
        menu.mobDisplayTexts = new List<tk2dTextMesh>();
        // Four mob slots go at x -180, -60, 60 and 180, each sprite 40 units above its name; the
        // two lists share index order.
        for (int i = 0; i < 4; i++) {
            menu.mobDisplaySprites.Add(Sprite("Mob" + (i + 1), "", t, -180f + 120f * i, 120f, -1f));
            menu.mobDisplayTexts.Add(Text("MobName" + (i + 1), "", t, -180f + 120f * i, 80f, -1f));
        }
        // There are three objective panels, each starting 480 units left of its target; the
        // targets step down 90 units, to y 0, -90 and -180, all at z -6.
        menu.objectivePanelStartPositions = new Vector3[3];
        menu.objectivePanelTargetPositions = new Vector3[3];
        for (int i = 0; i < 3; i++) {
            menu.objectivePanelStartPositions[i] = new Vector3(-480f, 0f - 90f * i, -6f);
            menu.objectivePanelTargetPositions[i] = new Vector3(0f, 0f - 90f * i, -6f);
        }
        menu._objectivePanelPrefab = ObjectivePanelPrefab();
        menu._enterDungeonButton = Button("EnterDungeon", "Enter", t, 100f, -330f);
        menu._backButton = Button("Back", "Back", t, -100f, -330f);
        menu.levelTransitionPrefab = TransitionPrefab();
        return menu;
    }

    static ObjectivePanel ObjectivePanelPrefab()
    {
        ObjectivePanel panel = Add<ObjectivePanel>(Engine.Prefab("ObjectivePanel"));
        Transform t = panel.transform;
        panel.iconSprite = Sprite("ObjectiveIcon", "", t, -180f, 0f);
        panel.objectiveName = Text("ObjectiveName", "", t, 0f, 20f);
        // Description and reward both sit at (0, -10) in the panel.
        panel.objectiveDescription = Text("ObjectiveDescription", "", t, 0f, -10f);
        panel.theCurrencyDisplay = Currency("ObjectiveReward", t, 0f, -10f);
        // The completed effect is its own prefab, with a Sparkle sprite.
        panel.completedEffectPrefab = Engine.Prefab("CompletedEffect");
        Sprite("Sparkle", "Sparkle", panel.completedEffectPrefab.transform, 0f, 0f);
        return panel;
    }

    /// <summary>
    /// The building-upgrade question every shop asks, shared by the shops' prefabs.
    /// </summary>
    static UpgradeConfirmationGui UpgradeConfirmationPrefab()
    {
        // Built on MenuRoot, so the question gets its own full-screen backdrop over the shop
        // behind it.
        UpgradeConfirmationGui menu = Add<UpgradeConfirmationGui>(MenuRoot("UpgradeConfirmationGui"));
        Transform t = menu.transform;
        menu.descriptionMesh = Text("UpgradeDescription", "", t, 0f, 150f, -1f);
        menu.costDisplay = Currency("UpgradeCost", t, 0f, 50f);
        menu.confirmButton = Button("Confirm", "Confirm", t, 80f, -100f);
        // As with Restore, the label is read from the confirm button's own object.
        menu.confirmButtonTextMesh = menu.confirmButton.GetComponent<tk2dTextMesh>();
        menu.cancelButton = Button("Cancel", "Back", t, -80f, -100f);
        return menu;
    }
}
