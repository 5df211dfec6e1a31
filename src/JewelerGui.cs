/*
 * Runs the Staffmaker screen, which shows the player's current staff and offers three part
 * upgrades plus an upgrade of the building itself. The saved building level picks a
 * BuildingUpgradeLevel, and its MaxUpgradeLevel caps each part panel. Tapping a part panel pays
 * the filtered cost and saves. It then runs a progress-bar coroutine that blocks input and the
 * back button until it redraws through SyncDisplay. The building upgrade goes through a
 * confirmation GUI, which is given OnUpgradeCommand as its callback.
 */
using System;
using System.Collections;
using UnityEngine;

public class JewelerGui : OverworldGui
    {
        /// <summary>
        /// Current building tier; UpgradeLevel is one-based, so _jewelerUpgradeLevels[UpgradeLevel]
        /// is the next tier.
        /// </summary>
        public BuildingUpgradeLevel _buildingUpgradeLevel;
        public UpgradePanel _ringSettingUpgradePanel;
        public UpgradePanel _ringMaterialUpgradePanel;
        public UpgradePanel _ringDecorationUpgradePanel;
        public WeaponInformationPanel _currentRingPanel;
        public Player thePlayer;
        public Database theDatabase;

        /// <summary>
        /// Next upgrade for each staff part, set by SyncDisplay and bought by the matching tap
        /// handler.
        /// </summary>
        private RingSettingUpgrade _nextRingSetting;
        private RingMaterialUpgrade _nextRingMaterial;
        private RingDecorationUpgrade _nextRingDecoration;

        public FingerTappable _upgradeButton;
        public tk2dTextMesh _upgradeButtonTextMesh;
        public FingerTappable _backButton;

        public GeneralPurposeBar _upgradeProgessBar;

        public UpgradeConfirmationGui _upgradeConfirmationPrefab;

        /// <summary>
        /// False while AnticipationAnimation runs, so part taps are ignored until it ends.
        /// </summary>
        private bool allowInput = true;

        public GameObject OnUpgradeParticlePrefab;

        public tk2dTextMesh buildingNameMesh;

        public BattlefieldFilter filter;

        public tk2dTextMesh CurrentDescriptor;

        private void Start()
        {
            thePlayer = ObjectBroker.Get().ThePlayer;
            theDatabase = ObjectBroker.Get().Database;
            filter = ObjectBroker.Get().BattlefieldFilter;

            int upgradeLevel = SerialisationHelper.GetBuildingLevel(OverworldActioner.Jeweler);
            // The saved level is one-based: level 2 loads _jewelerUpgradeLevels[1].
            _buildingUpgradeLevel = theDatabase._jewelerUpgradeLevels[upgradeLevel - 1];

            _ringSettingUpgradePanel.GetComponent<FingerTappable>().OnTap += RingSettingUpgrade_OnTap;
            _ringMaterialUpgradePanel.GetComponent<FingerTappable>().OnTap += RingMaterialUpgrade_OnTap;
            _ringDecorationUpgradePanel.GetComponent<FingerTappable>().OnTap += RingDecorationUpgrade_OnTap;

            _upgradeButton.OnTap += _upgradeButton_OnTap;
            _backButton.OnTap += _backButton_OnTap;
            // The bar stays hidden until an upgrade animation shows it.
            _upgradeProgessBar.HideBars();
            SyncDisplay();
        }

        private void _upgradeButton_OnTap(object sender, EventArgs e)
        {
            // For example, at UpgradeLevel 2 this reads index 2, the third tier; SyncDisplay
            // disables this button at level 3.
            var nextLevel = theDatabase._jewelerUpgradeLevels[_buildingUpgradeLevel.UpgradeLevel];

            // All three resources must cover their filtered costs; being short on any one of them
            // makes canAfford false.
            var canAfford = thePlayer.Gold >= filter.BuildingUpgradeCost(nextLevel.GoldCost) && 
                thePlayer.CurrentStone >= filter.BuildingUpgradeCost(nextLevel.StoneCost) && 
                thePlayer.CurrentWood >= filter.BuildingUpgradeCost(nextLevel.WoodCost);

            // The confirmation GUI receives the tier, the affordability flag and OnUpgradeCommand.
            var confirmationGui = (UpgradeConfirmationGui)Instantiate(_upgradeConfirmationPrefab, new Vector3(0, 0, LayerHelp.UpgradeConfirmationLayer), Quaternion.identity);
            confirmationGui.LoadTo(nextLevel, "Upgrade the Staffmaker to\nunlock higher levels of\nstaff upgrades", canAfford, OnUpgradeCommand, this);

        }

        /// <summary>
        /// Advances one tier, stores it for the Jeweler building, saves the player, then redraws.
        /// </summary>
        public void OnUpgradeCommand()
        {
            var nextLevel = theDatabase._jewelerUpgradeLevels[_buildingUpgradeLevel.UpgradeLevel];

            _buildingUpgradeLevel = nextLevel;
            SerialisationHelper.SetBuildingLevel(OverworldActioner.Jeweler, _buildingUpgradeLevel.UpgradeLevel);
            thePlayer.Save();
            SyncDisplay();
        }

        private void _backButton_OnTap(object sender, EventArgs e)
        {
            CloseGui();
        }

        /// <summary>
        /// Detaches all five handlers added in Start before destroying the screen.
        /// </summary>
        public override void CloseGui()
        {
            _ringSettingUpgradePanel.GetComponent<FingerTappable>().OnTap -= RingSettingUpgrade_OnTap;
            _ringMaterialUpgradePanel.GetComponent<FingerTappable>().OnTap -= RingMaterialUpgrade_OnTap;
            _ringDecorationUpgradePanel.GetComponent<FingerTappable>().OnTap -= RingDecorationUpgrade_OnTap;

            _backButton.OnTap -= _backButton_OnTap;
            _upgradeButton.OnTap -= _upgradeButton_OnTap;
            OverworldJukebox.Get().PlayDoorClose();
            Destroy(gameObject);
        }

        /// <summary>
        /// Rebuilds every label and panel from the player's staff and the building tier; runs at
        /// start, after a tier upgrade and at the end of each part animation.
        /// </summary>
        private void SyncDisplay()
        {
            CurrentDescriptor.SetText("Current Staff:");

            Ring currentRing = thePlayer.Ring;

            _currentRingPanel.InitialiseToRing(currentRing);

            buildingNameMesh.SetText("Staffmaker Lv." + _buildingUpgradeLevel.UpgradeLevel.ToString());

            // The as casts give null if GetNextUpgrade returns nothing or another type.
            _nextRingSetting = theDatabase.GetNextUpgrade(currentRing.RingSetting) as RingSettingUpgrade;
            _nextRingMaterial = theDatabase.GetNextUpgrade(currentRing.RingMaterial) as RingMaterialUpgrade;
            _nextRingDecoration = theDatabase.GetNextUpgrade(currentRing.RingDecoration) as RingDecorationUpgrade;

            _ringSettingUpgradePanel.InitialiseTo(currentRing.RingSetting, _nextRingSetting, _buildingUpgradeLevel.MaxUpgradeLevel,
                                                 "Upgrade Staff Gem", thePlayer.CanAffordUpgrade(_nextRingSetting), UpgradeType.Staff);

            _ringMaterialUpgradePanel.InitialiseTo(currentRing.RingMaterial, _nextRingMaterial,
                                                  _buildingUpgradeLevel.MaxUpgradeLevel,
                                                 "Upgrade Staff Material",
                                                 thePlayer.CanAffordUpgrade(_nextRingMaterial), UpgradeType.Staff);

            _ringDecorationUpgradePanel.InitialiseTo(currentRing.RingDecoration, _nextRingDecoration,
                                                    _buildingUpgradeLevel.MaxUpgradeLevel,
                                                 "Upgrade Staff Quality",
                                                 thePlayer.CanAffordUpgrade(_nextRingDecoration), UpgradeType.Staff);

            // At tier 3 the building button is greyed and its collider turned off; nothing here
            // turns it back on.
            if(_buildingUpgradeLevel.UpgradeLevel == 3)
            {
                _upgradeButtonTextMesh.color = Color.grey;
                _upgradeButtonTextMesh.text = "Max Lvl!";
                _upgradeButtonTextMesh.Commit();
                _upgradeButton.collider.enabled = false;
            }
        }

        /// <summary>
        /// The order is: input and cost checks, payment, assignment and save, then the animation,
        /// so the new part is already saved when the animation starts.
        /// </summary>
        private void RingSettingUpgrade_OnTap(object sender, EventArgs e)
        {
            if (!allowInput)
                return;
            if (!thePlayer.CanAffordUpgrade(_nextRingSetting))
                return;
            // Each of the four costs goes through the filter's StaffUpgradeCost before it is
            // removed.
            thePlayer.RemoveMoney(filter.StaffUpgradeCost(_nextRingSetting.GoldCost),
                                   filter.StaffUpgradeCost(_nextRingSetting.NuggetCost), 
                filter.StaffUpgradeCost(_nextRingSetting.ShardCost),
                filter.StaffUpgradeCost(_nextRingSetting.CrystalCost));
            thePlayer.Ring.RingSetting = _nextRingSetting;
            thePlayer.Save();
            // The back button is greyed and disabled until AnticipationAnimation restores it.
            _backButton.collider.enabled = false;
            _backButton.GetComponentInChildren<tk2dTextMesh>().color = Color.grey;
            _backButton.GetComponentInChildren<tk2dTextMesh>().Commit();

            // The duration is half the new level in seconds; for example, level 3 gives 1.5 s.
            StartCoroutine(AnticipationAnimation(_nextRingSetting.UpgradeLevel/2.0f));
        }

        /// <summary>
        /// Advances the bar in secondsToDo*100 steps of at least 0.01 s each, so 1.5 s gives 150
        /// steps. allowInput is cleared on the first run, before StartCoroutine returns to the tap
        /// handler.
        /// </summary>
        private IEnumerator AnticipationAnimation(float secondsToDo)
        {
            OverworldJukebox.Get().PlayStaffUpgrade();
            allowInput = false;
            float upperBound = secondsToDo*100;

            _upgradeProgessBar.ShowBars();
            for (int i = 0; i < upperBound; i++)
            {
                _upgradeProgessBar.SetBarPosition(0, upperBound, i);
                yield return new WaitForSeconds(0.01f);
            }

            OverworldJukebox.Get().PlayUpgradeComplete();
            // Once the bar is full, achievements are refreshed and particles are centred on the
            // staff panel. SyncDisplay then loads the next upgrades before input returns.
            ExtensionMethods.FindObjectOfType<OverworldAchievementWatcher>(this).Refresh();
            _upgradeProgessBar.HideBars();

            GameObject particles = (GameObject)Instantiate(OnUpgradeParticlePrefab);
            particles.transform.parent = _currentRingPanel.transform;
            particles.transform.localPosition = Vector3.zero;
            SyncDisplay();

            _backButton.GetComponentInChildren<tk2dTextMesh>().color = Color.white;
            _backButton.GetComponentInChildren<tk2dTextMesh>().Commit();
            _backButton.collider.enabled = true;
            allowInput = true;
        }

        /// <summary>
        /// Same steps as RingSettingUpgrade_OnTap, for the material slot.
        /// </summary>
        private void RingMaterialUpgrade_OnTap(object sender, EventArgs e)
        {
            if (!allowInput)
                return;
            if (!thePlayer.CanAffordUpgrade(_nextRingMaterial))
                return;
            thePlayer.RemoveMoney(filter.StaffUpgradeCost(_nextRingMaterial.GoldCost),
                                  filter.StaffUpgradeCost(_nextRingMaterial.NuggetCost), 
                filter.StaffUpgradeCost(_nextRingMaterial.ShardCost),
                filter.StaffUpgradeCost(_nextRingMaterial.CrystalCost));
            thePlayer.Ring.RingMaterial = _nextRingMaterial;
            thePlayer.Save();
            _backButton.collider.enabled = false;
            _backButton.GetComponentInChildren<tk2dTextMesh>().color = Color.grey;
            _backButton.GetComponentInChildren<tk2dTextMesh>().Commit();

            StartCoroutine(AnticipationAnimation(_nextRingMaterial.UpgradeLevel/2.0f));
        }

        /// <summary>
        /// Same steps as RingSettingUpgrade_OnTap, for the quality slot.
        /// </summary>
        private void RingDecorationUpgrade_OnTap(object sender, EventArgs e)
        {
            if (!allowInput)
                return;
            if (!thePlayer.CanAffordUpgrade(_nextRingDecoration))
                return;
            thePlayer.RemoveMoney(filter.StaffUpgradeCost(_nextRingDecoration.GoldCost),
                                  filter.StaffUpgradeCost(_nextRingDecoration.NuggetCost), 
                filter.StaffUpgradeCost(_nextRingDecoration.ShardCost),
                filter.StaffUpgradeCost(_nextRingDecoration.CrystalCost));
            thePlayer.Ring.RingDecoration = _nextRingDecoration;
            thePlayer.Save();
            _backButton.collider.enabled = false;
            _backButton.GetComponentInChildren<tk2dTextMesh>().color = Color.grey;
            _backButton.GetComponentInChildren<tk2dTextMesh>().Commit();

            StartCoroutine(AnticipationAnimation(_nextRingDecoration.UpgradeLevel/2.0f));
        }
    }
