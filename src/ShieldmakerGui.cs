/*
 * Screen for the Shieldmaker building, where the player upgrades their shield's type, material and
 * size and can raise the building's own level. Start loads the saved building level, subscribes to
 * the panel and button taps, and fills the display. Each shield upgrade spends resources and
 * saves, then runs a timed progress bar coroutine that blocks input until it refreshes the
 * display. CloseGui removes every subscription before destroying the screen.
 */
using System.Collections;
using UnityEngine;

public class ShieldmakerGui : OverworldGui
{

    public BuildingUpgradeLevel _buildingUpgradeLevel;
    public UpgradePanel _shieldTypeUpgradePanel;
    public UpgradePanel _shieldMaterialUpgradePanel;
    public UpgradePanel _shieldSizeUpgradePanel;
    public WeaponInformationPanel _currentShieldPanel;
    public Player thePlayer;
    public Database theDatabase;

    private ShieldTypeUpgrade _nextShieldType;
    private ShieldMaterialUpgrade _nextShieldMaterial;
    private ShieldSizeUpgrade _nextShieldSize;

    public FingerTappable _backButton;
    public FingerTappable _upgradeButton;
    public tk2dTextMesh _upgradeButtonTextMesh;
    public GeneralPurposeBar _upgradeProgessBar;

    public UpgradeConfirmationGui _upgradeConfirmationPrefab;

    public GameObject OnUpgradeParticlePrefab;

    public tk2dTextMesh buildingNameMesh;

    public BattlefieldFilter filter;

    public tk2dTextMesh CurrentDescriptor;
    /// <summary>
    /// Cleared for as long as the progress animation runs, so that taps cannot stack upgrades on
    /// top of each other.
    /// </summary>
    bool allowInput = true;

    private void Start()
    {
        thePlayer = ObjectBroker.Get().ThePlayer;
        theDatabase = ObjectBroker.Get().Database;
        filter = ObjectBroker.Get().BattlefieldFilter;
        var currentLevel = SerialisationHelper.GetBuildingLevel(OverworldActioner.Shieldmaker);
        // Saved levels are 1-based, while the level table is 0-based.
        _buildingUpgradeLevel = theDatabase._shieldmakerUpgradeLevels[currentLevel - 1];
        _shieldTypeUpgradePanel.GetComponent<FingerTappable>().OnTap += ShieldTypeUpgrade_OnTap;
        _shieldMaterialUpgradePanel.GetComponent<FingerTappable>().OnTap += ShieldMaterialUpgrade_OnTap;
        _shieldSizeUpgradePanel.GetComponent<FingerTappable>().OnTap += ShieldSizeUpgrade_OnTap;

        _upgradeButton.OnTap += _upgradeButton_OnTap;
        _backButton.OnTap += _backButton_OnTap;
        _upgradeProgessBar.HideBars();
        SyncDisplay();
    }

    private void _upgradeButton_OnTap(object sender, System.EventArgs e)
    {
        // Because UpgradeLevel is 1-based, using it as an index gives the next entry: level 2 sits
        // at index 1, and index 2 holds level 3.
        var nextLevel = theDatabase._shieldmakerUpgradeLevels[_buildingUpgradeLevel.UpgradeLevel];

        // Each resource must cover its cost after it has passed through the filter.
        var canAfford = thePlayer.Gold >= filter.BuildingUpgradeCost(nextLevel.GoldCost) &&
                        thePlayer.CurrentStone >= filter.BuildingUpgradeCost(nextLevel.StoneCost) &&
                        thePlayer.CurrentWood >= filter.BuildingUpgradeCost(nextLevel.WoodCost);

        var confirmationGui = (UpgradeConfirmationGui)Instantiate(_upgradeConfirmationPrefab, new Vector3(0, 0, LayerHelp.UpgradeConfirmationLayer), Quaternion.identity);
        // The confirmation screen receives the affordability result and calls OnUpgradeCommand if
        // the player accepts.
        confirmationGui.LoadTo(nextLevel, "Upgrade the Shieldmaker to\nunlock higher levels of\nshield upgrades", canAfford, OnUpgradeCommand, this);
    }

    public void OnUpgradeCommand()
    {
        var nextLevel = theDatabase._shieldmakerUpgradeLevels[_buildingUpgradeLevel.UpgradeLevel];
        // Saves the new level and the player before refreshing, so the next upgrade tap reads from
        // the new level.
        _buildingUpgradeLevel = nextLevel;
        SerialisationHelper.SetBuildingLevel(OverworldActioner.Shieldmaker, _buildingUpgradeLevel.UpgradeLevel);
        thePlayer.Save();
        SyncDisplay();
    }

    private void _backButton_OnTap(object sender, System.EventArgs e)
    {
        CloseGui();
    }

    /// <summary>
    /// Removes every handler that Start added, so the tappables never call into a destroyed screen.
    /// </summary>
    public override void CloseGui()
    {
        _shieldTypeUpgradePanel.GetComponent<FingerTappable>().OnTap -= ShieldTypeUpgrade_OnTap;
        _shieldMaterialUpgradePanel.GetComponent<FingerTappable>().OnTap -= ShieldMaterialUpgrade_OnTap;
        _shieldSizeUpgradePanel.GetComponent<FingerTappable>().OnTap -= ShieldSizeUpgrade_OnTap;
        _backButton.OnTap -= _backButton_OnTap;
        _upgradeButton.OnTap -= _upgradeButton_OnTap;
        OverworldJukebox.Get().PlayDoorClose();
        Destroy(this.gameObject);
    }



    private void SyncDisplay()
    {
        CurrentDescriptor.SetText("Current Shield:");
        var currentShield = thePlayer.Shield;
        _currentShieldPanel.InitialiseToShield(currentShield);

        buildingNameMesh.SetText("Shieldmaker Lv." + _buildingUpgradeLevel.UpgradeLevel);

        // The as-cast yields null when the next upgrade is of a different type.
        _nextShieldType = theDatabase.GetNextUpgrade(currentShield.ShieldType) as ShieldTypeUpgrade;

        _nextShieldMaterial = theDatabase.GetNextUpgrade(currentShield.ShieldMaterial) as ShieldMaterialUpgrade;

        _nextShieldSize = theDatabase.GetNextUpgrade(currentShield.ShieldSize) as ShieldSizeUpgrade;

        _shieldTypeUpgradePanel.InitialiseTo(currentShield.ShieldType, _nextShieldType, _buildingUpgradeLevel.MaxUpgradeLevel, "Upgrade Shield Type", thePlayer.CanAffordUpgrade(_nextShieldType), UpgradeType.Shield);
        _shieldMaterialUpgradePanel.InitialiseTo(currentShield.ShieldMaterial, _nextShieldMaterial, _buildingUpgradeLevel.MaxUpgradeLevel, "Upgrade Shield Material", thePlayer.CanAffordUpgrade(_nextShieldMaterial), UpgradeType.Shield);
        _shieldSizeUpgradePanel.InitialiseTo(currentShield.ShieldSize, _nextShieldSize, _buildingUpgradeLevel.MaxUpgradeLevel, "Upgrade Shield Size", thePlayer.CanAffordUpgrade(_nextShieldSize), UpgradeType.Shield);

        // At level 3 the upgrade button is greyed out and its collider is turned off, so there are
        // no further building upgrades to reach. Nothing in this class turns the button back on.
        if (_buildingUpgradeLevel.UpgradeLevel == 3)
        {
            _upgradeButtonTextMesh.color = Color.grey;
            _upgradeButtonTextMesh.text = "Max Lvl!";
            _upgradeButtonTextMesh.Commit();
            _upgradeButton.collider.enabled = false;
        }

    }

    private void ShieldTypeUpgrade_OnTap(object sender, System.EventArgs e)
    {
        if (!allowInput)
        {
            return;
        }
        // Returns silently when the player cannot afford the upgrade, without any feedback.
        if (!thePlayer.CanAffordUpgrade(_nextShieldType))
        {
            return;
        }

        // Spends every cost through the filter, matching the amounts the affordability check uses.
        thePlayer.RemoveMoney(filter.ShieldUpgradeCost(_nextShieldType.GoldCost), filter.ShieldUpgradeCost(_nextShieldType.NuggetCost), filter.ShieldUpgradeCost(_nextShieldType.ShardCost), filter.ShieldUpgradeCost(_nextShieldType.CrystalCost));
        thePlayer.Shield.ShieldType = _nextShieldType;

        // Saves before the animation starts, so the purchase is stored even though the visible
        // result only appears afterward.
        thePlayer.Save();
        // The back button stays disabled and grey until the coroutine finishes, so the screen
        // cannot be closed during the animation.
        _backButton.collider.enabled = false;
        _backButton.GetComponentInChildren<tk2dTextMesh>().color = Color.grey;
        _backButton.GetComponentInChildren<tk2dTextMesh>().Commit();
        // Duration is half the upgrade level in seconds, so level 3 takes 1.5 seconds.
        StartCoroutine(AnticipationAnimation(_nextShieldType.UpgradeLevel/2f));
    }

    /// <summary>
    /// StartCoroutine runs this body up to its first yield straight away, so allowInput is already
    /// false before the tap handler returns.
    /// </summary>
    private IEnumerator AnticipationAnimation(float secondsToDo)
    {
        allowInput = false;
        OverworldJukebox.Get().PlayShieldUpgrade();
        // Takes one step for every 0.01 seconds: 1.5 seconds gives 150 steps. The bar ends at
        // 149/150 because the loop stops before upperBound. Each wait lasts at least one frame, so
        // at low frame rates the animation runs longer than planned.
        float upperBound = secondsToDo * 100;

        _upgradeProgessBar.ShowBars();

        for (int i = 0; i < upperBound; i++)
        {
            // upperBound is a float, so this call uses the float overload.
            _upgradeProgessBar.SetBarPosition(0, upperBound, i);

            yield return new WaitForSeconds(.01f);
        }

        OverworldJukebox.Get().PlayUpgradeComplete();
        var achievementsWatcher = ExtensionMethods.FindObjectOfType<OverworldAchievementWatcher>(this);
        achievementsWatcher.Refresh();
        _upgradeProgessBar.HideBars();

        // Attaches the particles to the current shield panel and places them at its local origin.
        var particles = (GameObject)Instantiate(OnUpgradeParticlePrefab);
        particles.transform.parent = _currentShieldPanel.transform;
        particles.transform.localPosition = Vector3.zero;

        // Refreshing here shows the newly bought part and the next available upgrades, before the
        // back button and input are enabled again.
        SyncDisplay();
        _backButton.GetComponentInChildren<tk2dTextMesh>().color = Color.white;
        _backButton.GetComponentInChildren<tk2dTextMesh>().Commit();
        _backButton.collider.enabled = true;
        allowInput = true;
    }

    private void ShieldMaterialUpgrade_OnTap(object sender, System.EventArgs e)
    {
        if (!allowInput)
        {
            return;
        }
        if (!thePlayer.CanAffordUpgrade(_nextShieldMaterial))
        {
            return;
        }

        thePlayer.RemoveMoney(filter.ShieldUpgradeCost(_nextShieldMaterial.GoldCost), filter.ShieldUpgradeCost(_nextShieldMaterial.NuggetCost), filter.ShieldUpgradeCost(_nextShieldMaterial.ShardCost), filter.ShieldUpgradeCost(_nextShieldMaterial.CrystalCost));
        // Same guard, spend, save and animation sequence as the shield type upgrade, applied to
        // the material.
        thePlayer.Shield.ShieldMaterial = _nextShieldMaterial;
        thePlayer.Save();
        _backButton.collider.enabled = false;
        _backButton.GetComponentInChildren<tk2dTextMesh>().color = Color.grey;
        _backButton.GetComponentInChildren<tk2dTextMesh>().Commit();
        StartCoroutine(AnticipationAnimation(_nextShieldMaterial.UpgradeLevel/2f));
    }

    private void ShieldSizeUpgrade_OnTap(object sender, System.EventArgs e)
    {
        if (!allowInput)
        {
            return;
        }

        if (!thePlayer.CanAffordUpgrade(_nextShieldSize))
        {
            return;
        }

        thePlayer.RemoveMoney(filter.ShieldUpgradeCost(_nextShieldSize.GoldCost), filter.ShieldUpgradeCost(_nextShieldSize.NuggetCost), filter.ShieldUpgradeCost(_nextShieldSize.ShardCost), filter.ShieldUpgradeCost(_nextShieldSize.CrystalCost));
        // Same sequence again, applied to the shield size.
        thePlayer.Shield.ShieldSize = _nextShieldSize;
        thePlayer.Save();
        _backButton.collider.enabled = false;
        _backButton.GetComponentInChildren<tk2dTextMesh>().color = Color.grey;
        _backButton.GetComponentInChildren<tk2dTextMesh>().Commit();
        StartCoroutine(AnticipationAnimation(_nextShieldSize.UpgradeLevel/2f));
    }
}
