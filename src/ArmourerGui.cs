/*
 * Runs the armourer screen, where the player buys the next step of armour type, material or
 * hardness and can also raise the building's own level. Start gets the player, database and cost
 * filter, picks the building level entry from the saved level, hooks the tap handlers and calls
 * SyncDisplay. SyncDisplay caches the next upgrade for each armour part and fills the three
 * panels. A part tap charges the cost after passing it through the filter, swaps that part on the
 * player's armour, saves, and runs AnticipationAnimation. The building upgrade button opens a
 * confirmation window that calls back into OnUpgradeCommand, and CloseGui unhooks every handler
 * before destroying the screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArmourerGui : OverworldGui
{
	public BuildingUpgradeLevel _buildingUpgradeLevel;
	public UpgradePanel _armourTypeUpgradePanel;
	public UpgradePanel _armourMaterialUpgradePanel;
	public UpgradePanel _armourHardnessUpgradePanel;
	public WeaponInformationPanel _currentArmourPanel;
	public Player thePlayer;
	public Database theDatabase;
	/// <summary>
	/// Next upgrade for each armour part, refreshed only by SyncDisplay; the tap handlers read and
	/// buy whatever is cached here.
	/// </summary>
	ArmourTypeUpgrade _nextArmourType;
	ArmourMaterialUpgrade _nextArmourMaterial;
	ArmourHardnessUpgrade _nextArmourHardness;
	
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
	/// False while AnticipationAnimation runs. The cached next upgrades are not refreshed until the
	/// animation ends, so a tap in that window would buy the same upgrade a second time.
	/// </summary>
	bool allowInput = true;
	
	void Start()
	{
		thePlayer = ObjectBroker.Get().ThePlayer;
		theDatabase = ObjectBroker.Get().Database;
		filter = ObjectBroker.Get().BattlefieldFilter;
		int curLevel = SerialisationHelper.GetBuildingLevel(OverworldActioner.Armourer);
		
		// The saved building level is 1-based and the level table is 0-based, so a saved level of
		// 1 reads entry 0.
		_buildingUpgradeLevel = theDatabase._armourerUpgradeLevels[curLevel-1];
		
		_armourTypeUpgradePanel.GetComponent<FingerTappable>().OnTap+=ArmourTypeUpgrade_OnTap;
		_armourMaterialUpgradePanel.GetComponent<FingerTappable>().OnTap+=ArmourMaterialUpgrade_OnTap;
		_armourHardnessUpgradePanel.GetComponent<FingerTappable>().OnTap+=ArmourHardnessUpgrade_OnTap;
		_upgradeButton.OnTap += _upgradeButton_OnTap;
		
		_backButton.OnTap+=_backButton_OnTap;
		
		// Hidden until a purchase starts the animation.
		_upgradeProgessBar.HideBars();
		
		SyncDisplay();
	}
	
	void _upgradeButton_OnTap (object sender, EventArgs e)
	{
		// Level N sits at index N-1, so indexing with the current UpgradeLevel gives the following
		// entry; for example, level 2 reads index 2, which is the level 3 entry.
		BuildingUpgradeLevel nextLevel = theDatabase._armourerUpgradeLevels[_buildingUpgradeLevel.UpgradeLevel];

		// All three building costs go through the filter before being compared; the wood test is a
		// negated less-than, which makes it the same as wood >= cost.
		bool canAfford = thePlayer.Gold >= filter.BuildingUpgradeCost(nextLevel.GoldCost) && 
						  thePlayer.CurrentStone >= filter.BuildingUpgradeCost(nextLevel.StoneCost) && 
						  !(thePlayer.CurrentWood < filter.BuildingUpgradeCost(nextLevel.WoodCost));

		// The confirmation window is placed at the origin on its own layer depth, so it draws
		// apart from this screen.
		UpgradeConfirmationGui upgrader = (UpgradeConfirmationGui)GameObject.Instantiate(_upgradeConfirmationPrefab,
		                                                                                 new Vector3(0f,0f,LayerHelp.UpgradeConfirmationLayer),
		                                                                                 Quaternion.identity);
		// The affordability result and OnUpgradeCommand are handed to the confirmation window,
		// which decides whether the callback runs.
		upgrader.LoadTo(nextLevel, "Upgrade the Armorer to\nunlock higher levels of\narmor upgrades", canAfford, OnUpgradeCommand, this);
	}
	
	/// <summary>
	/// Called back by the confirmation window. It moves to the next level entry using the same
	/// index rule as the button handler, then stores the new level and saves.
	/// </summary>
	public void OnUpgradeCommand()
	{
		BuildingUpgradeLevel nextLevel = this.theDatabase._armourerUpgradeLevels[_buildingUpgradeLevel.UpgradeLevel];

		this._buildingUpgradeLevel = nextLevel;
			
		SerialisationHelper.SetBuildingLevel(OverworldActioner.Armourer, _buildingUpgradeLevel.UpgradeLevel);
		
		thePlayer.Save();
		// Refreshes the panels so their caps use the new level's MaxUpgradeLevel, and shows the
		// Max Lvl state if level 3 was just reached.
		SyncDisplay();
		
	}

	void _backButton_OnTap (object sender, EventArgs e)
	{
		CloseGui();
	}

	/// <summary>
	/// Each handler added in Start is removed here before the object is destroyed, so the tappables
	/// keep no references to this screen.
	/// </summary>
	public override void CloseGui ()
	{
		_armourTypeUpgradePanel.GetComponent<FingerTappable>().OnTap-=ArmourTypeUpgrade_OnTap;
		_armourMaterialUpgradePanel.GetComponent<FingerTappable>().OnTap-=ArmourMaterialUpgrade_OnTap;
		_armourHardnessUpgradePanel.GetComponent<FingerTappable>().OnTap-=ArmourHardnessUpgrade_OnTap;
		_backButton.OnTap-=_backButton_OnTap;
		_upgradeButton.OnTap -=_upgradeButton_OnTap;
		OverworldJukebox.Get().PlayDoorClose();
		Destroy(gameObject);
	}


	/// <summary>
	/// Rebuilds the whole screen from the player's current armour. It must run after every
	/// purchase, because the next upgrade for each part depends on what the player now wears.
	/// </summary>
	void SyncDisplay()
	{
		CurrentDescriptor.SetText("Current Armor:");
		Armour currentArmour = thePlayer.Armour;

		_currentArmourPanel.InitialiseToArmour(currentArmour);
		buildingNameMesh.SetText("Armorer Lv." + _buildingUpgradeLevel.UpgradeLevel);

		// The result is cast with as, so a lookup that returns a different upgrade type leaves the
		// field null.
		_nextArmourType = theDatabase.GetNextUpgrade(currentArmour.ArmourType) as ArmourTypeUpgrade;
		_nextArmourMaterial = theDatabase.GetNextUpgrade(currentArmour.ArmourMaterial) as ArmourMaterialUpgrade;
		_nextArmourHardness = theDatabase.GetNextUpgrade(currentArmour.ArmourHardness) as ArmourHardnessUpgrade;
		
		// Each panel gets the current part, its next step, the building's MaxUpgradeLevel as a
		// cap, and whether the player can afford that step now.
		_armourTypeUpgradePanel.InitialiseTo(currentArmour.ArmourType, 
		                                      _nextArmourType, 
		                                      _buildingUpgradeLevel.MaxUpgradeLevel,
		                                      "Upgrade Armor Type",
		                                      thePlayer.CanAffordUpgrade(_nextArmourType),
		                                      UpgradeType.Armour);
		
		_armourMaterialUpgradePanel.InitialiseTo(currentArmour.ArmourMaterial, 
		                                      _nextArmourMaterial, 
		                                      _buildingUpgradeLevel.MaxUpgradeLevel,
		                                      "Upgrade Armor Material",
		                                      thePlayer.CanAffordUpgrade(_nextArmourMaterial),
		                                      UpgradeType.Armour);
		
		_armourHardnessUpgradePanel.InitialiseTo(currentArmour.ArmourHardness, 
		                                      _nextArmourHardness, 
		                                      _buildingUpgradeLevel.MaxUpgradeLevel,
		                                      "Upgrade Armor Hardness",
		                                      thePlayer.CanAffordUpgrade(_nextArmourHardness),
		                                      UpgradeType.Armour);

		// Level 3 is treated as the building's top level: the upgrade button is greyed, relabelled
		// and its collider turned off, so it can no longer be tapped.
		if(_buildingUpgradeLevel.UpgradeLevel == 3)
		{
			_upgradeButtonTextMesh.color = Color.grey;
			_upgradeButtonTextMesh.text = "Max Lvl!";
			_upgradeButtonTextMesh.Commit();
			_upgradeButton.collider.enabled = false;
		}

	}

	void ArmourTypeUpgrade_OnTap (object sender, EventArgs e)
	{
		// Ignored while an upgrade animation is running.
		if(!allowInput)
			return;
		
		if(!thePlayer.CanAffordUpgrade(_nextArmourType))
			return;
		
		// Each of the four currency costs is passed through the filter before being removed.
		thePlayer.RemoveMoney(
			filter.ArmourUpgradeCost(_nextArmourType.GoldCost),
			filter.ArmourUpgradeCost(_nextArmourType.NuggetCost),
			filter.ArmourUpgradeCost(_nextArmourType.ShardCost),
			filter.ArmourUpgradeCost(_nextArmourType.CrystalCost));
		thePlayer.Armour.ArmourType = _nextArmourType;
		// The purchase is saved before the animation starts, so it is already stored while the
		// progress bar is still filling.
		thePlayer.Save();
		
		// The back button is disabled and greyed so the screen cannot be closed and destroyed
		// while the coroutine is still running; AnticipationAnimation turns it back on.
		_backButton.collider.enabled = false;
		_backButton.GetComponentInChildren<tk2dTextMesh>().color = Color.grey;
		_backButton.GetComponentInChildren<tk2dTextMesh>().Commit();

		// The bar duration grows with the upgrade's level: level 3 gives 1.5 seconds.
		StartCoroutine(AnticipationAnimation(_nextArmourType.UpgradeLevel / 2f));
	}
	
	/// <summary>
	/// Fills the progress bar over secondsToDo, then plays effects, resyncs the panels and releases
	/// input and the back button.
	/// </summary>
	IEnumerator AnticipationAnimation(float secondsToDo)
	{
		allowInput = false;
		
		OverworldJukebox.Get().PlayArmourUpgrade();
		
		// The bar takes 100 steps per second: 1.5 seconds gives upperBound 150, and the loop runs
		// i from 0 to 149.
		float upperBound = secondsToDo*100f;
		
		_upgradeProgessBar.ShowBars();
		
		for (int i = 0; i < upperBound; i++) {
			
			_upgradeProgessBar.SetBarPosition(0,upperBound,i);
			// Each wait lasts at least one frame, so at low frame rates the bar takes longer than
			// secondsToDo; for example, 150 steps at 60 fps take about 2.5 seconds.
			yield return new WaitForSeconds(0.01f);
		}
		
		OverworldJukebox.Get().PlayUpgradeComplete();
		// The achievement watcher is refreshed after the purchase, so checks run against the
		// upgraded armour.
		OverworldAchievementWatcher watcher = ExtensionMethods.FindObjectOfType<OverworldAchievementWatcher>(this);
		watcher.Refresh();
		_upgradeProgessBar.HideBars();
		// The particle effect is parented to the current armour panel and placed at its local
		// origin, so it plays on that panel.
		GameObject particles = (GameObject)GameObject.Instantiate(OnUpgradeParticlePrefab);
		particles.transform.parent = _currentArmourPanel.transform;
		particles.transform.localPosition = Vector3.zero;
		// Re-reads the next upgrades now that the bought part is in place, so later taps target
		// the step after it.
		SyncDisplay();
		
		_backButton.GetComponentInChildren<tk2dTextMesh>().color = Color.white;
		_backButton.GetComponentInChildren<tk2dTextMesh>().Commit();
		_backButton.collider.enabled = true;
		
		// Input is released only after the display has been resynced.
		allowInput = true;
	}
	
	void ArmourMaterialUpgrade_OnTap (object sender, EventArgs e)
	{
		if(!allowInput)
			return;
		
		if(!thePlayer.CanAffordUpgrade(_nextArmourMaterial))
			return;
		
		thePlayer.RemoveMoney(
			filter.ArmourUpgradeCost(_nextArmourMaterial.GoldCost),
			filter.ArmourUpgradeCost(_nextArmourMaterial.NuggetCost),
			filter.ArmourUpgradeCost(_nextArmourMaterial.ShardCost),
			filter.ArmourUpgradeCost(_nextArmourMaterial.CrystalCost));
		thePlayer.Armour.ArmourMaterial = _nextArmourMaterial;
		thePlayer.Save();
		
		_backButton.collider.enabled = false;
		_backButton.GetComponentInChildren<tk2dTextMesh>().color = Color.grey;
		_backButton.GetComponentInChildren<tk2dTextMesh>().Commit();

		StartCoroutine(AnticipationAnimation(_nextArmourMaterial.UpgradeLevel / 2f));
	}
	
	void ArmourHardnessUpgrade_OnTap (object sender, EventArgs e)
	{
		if(!allowInput)
			return;
		
		if(!thePlayer.CanAffordUpgrade(_nextArmourHardness))
			return;
		
		thePlayer.RemoveMoney(
			filter.ArmourUpgradeCost(_nextArmourHardness.GoldCost),
			filter.ArmourUpgradeCost(_nextArmourHardness.NuggetCost),
			filter.ArmourUpgradeCost(_nextArmourHardness.ShardCost),
			filter.ArmourUpgradeCost(_nextArmourHardness.CrystalCost));
		thePlayer.Armour.ArmourHardness = _nextArmourHardness;
		thePlayer.Save();
		
		_backButton.collider.enabled = false;
		_backButton.GetComponentInChildren<tk2dTextMesh>().color = Color.grey;
		_backButton.GetComponentInChildren<tk2dTextMesh>().Commit();

		StartCoroutine(AnticipationAnimation(_nextArmourHardness.UpgradeLevel / 2f));
	}
}
