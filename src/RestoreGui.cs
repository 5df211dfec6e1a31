/*
 * Shows the menu for restoring a building. Init must be given the building name and the target
 * upgrade level before Start, which uses them to show the required rank and the filtered gold,
 * wood and stone costs. Tapping restore charges the player and starts a camera fade. At the fade's
 * apex the actioner is told the building is restored, the menu destroys itself and the player is
 * saved. Back only destroys the menu, and OnDestroy unhooks both button handlers.
 */
using System;
using UnityEngine;

public class RestoreGui : OverworldGui
{

    public CurrencyDisplay restoreCostDisplay;

    public Player thePlayer;

    public FingerTappable RestoreButton;
    public FingerTappable BackButton;
    public Rank requiredRank;
    public Database _theDatabase;

    public tk2dTextMesh requiredRankMesh;

    public tk2dTextMesh repairButtonTextMesh;

    public tk2dSprite rankSprite;

    public CameraFade cameraFadePrefab;


    private string _underlyingBuildingName;
    public BuildingUpgradeLevel _targetUpgradeLevel;

    public OverworldActioner actioner;

    public BattlefieldFilter filter;

    public CameraFade restoreFade;

    internal void Init(string buildingName, BuildingUpgradeLevel buildingUpgradeLevel) {
        filter = ObjectBroker.Get().BattlefieldFilter;
        _underlyingBuildingName = buildingName;
        _targetUpgradeLevel = buildingUpgradeLevel;
    }

    void Start () {
        actioner = ExtensionMethods.FindObjectOfType<OverworldActioner>(this);
        _theDatabase = ObjectBroker.Get().Database;
        thePlayer = ObjectBroker.Get().ThePlayer;

	    requiredRank = _targetUpgradeLevel.requiredRank;

	    SyncRankDisplay();

        RestoreButton.OnTap += RestoreButton_OnTap;
        BackButton.OnTap += BackButton_OnTap;

	    // Each cost goes through the same filter call used by the affordability check and by the
	    // charge, so what is shown, what is checked and what is paid agree.
	    restoreCostDisplay.SetValues(filter.BuildingCost(_targetUpgradeLevel.GoldCost),
	        filter.BuildingCost(_targetUpgradeLevel.WoodCost), filter.BuildingCost(_targetUpgradeLevel.StoneCost), 0, 0);
	}

    void SyncRankDisplay() {
        Rank highestAvailableRank = _theDatabase.GetHighestAvailableRank();


        requiredRankMesh.text = requiredRank.RankName;

        rankSprite.SetSpriteTo(requiredRank.SpriteName);

        // The player must afford all three filtered costs at once. Falling short on any one of
        // them is enough to disable the button below.
        bool hasAllResources = filter.BuildingCost(_targetUpgradeLevel.GoldCost) <= thePlayer.Gold
                            && filter.BuildingCost(_targetUpgradeLevel.WoodCost) <= thePlayer.CurrentWood
                            && filter.BuildingCost(_targetUpgradeLevel.StoneCost) <= thePlayer.CurrentStone;
        

        if (highestAvailableRank.IsAtLeast(requiredRank)) {
            requiredRankMesh.color = new Color(0f, 1f, 0f); // Green
            requiredRankMesh.color2 = new Color(0f, 0.6f, 0f); // Green
        }
        else {
            requiredRankMesh.color = new Color(1f, 0f, 0f); // Red
            requiredRankMesh.color2 = new Color(0.6f, 0f, 0f); // Red
        }

        requiredRankMesh.Commit();

        

        // The button is only ever disabled, here or by its own tap, and never re-enabled, so this
        // check runs once, from Start.
        if (!hasAllResources || !highestAvailableRank.IsAtLeast(requiredRank)) {
            repairButtonTextMesh.color = Color.grey;
            RestoreButton.collider.enabled = false;
            repairButtonTextMesh.Commit();
        }
    }

    private void BackButton_OnTap(object sender, EventArgs e) {
        Destroy(gameObject);
    }

    private void RestoreButton_OnTap(object sender, EventArgs e) {
        // One restore per menu: a second tap before the fade covers the screen pays nothing.
        RestoreButton.collider.enabled = false;
        OverworldJukebox.Get().PlayBuildingRepair();

        restoreFade = (CameraFade)Instantiate(cameraFadePrefab);
        restoreFade.gameObject.CenterOnScreen(Camera.main);
        restoreFade.transform.SetZ(-30f);

        // Completion waits for the fade's apex, so the building swap happens while the screen is
        // covered.
        restoreFade.AtFadeApex += fade_AtFadeApex;

        // Payment is taken at once on the tap, before the fade ends, using the same filtered costs
        // shown in the menu.
        thePlayer.RemoveMoney(
            filter.BuildingCost(_targetUpgradeLevel.GoldCost),
            filter.BuildingCost(_targetUpgradeLevel.WoodCost),
            filter.BuildingCost(_targetUpgradeLevel.StoneCost),
            0);
        
    }

    void fade_AtFadeApex(object sender, EventArgs e) {
        // The handler is unhooked first, so it runs only once for this fade.
        restoreFade.AtFadeApex -= fade_AtFadeApex;

        actioner.NotifyRestorationComplete(_underlyingBuildingName);

        Destroy(gameObject);

        // Save comes after Destroy in the same call. Unity removes the object at the end of the
        // frame, so thePlayer is still reachable here.
        thePlayer.Save();
    }

    void OnDestroy() {
        base.OnDestroy();
        RestoreButton.OnTap -= RestoreButton_OnTap;
        BackButton.OnTap -= BackButton_OnTap;
    }
}
