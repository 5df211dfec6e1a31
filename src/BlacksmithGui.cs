/*
 * Runs the blacksmith screen, where the player buys the next step of weapon type, material or
 * sharpness and can also raise the building's level. Start gets the player, database and filter
 * from ObjectBroker, selects the building level entry and calls SyncDisplay. SyncDisplay caches
 * the next upgrade for each weapon part and fills the panels with caps set by the building level.
 * A part tap pays the filtered costs, swaps that part on the player's weapon, saves, and starts
 * AnticipationAnimation. AnticipationAnimation locks input and the back button until the bar
 * fills, then resyncs. Building upgrades go through a confirmation window that calls
 * OnUpgradeCommand, and CloseGui unhooks the handlers and destroys the screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlacksmithGui : OverworldGui
{
	public BuildingUpgradeLevel _buildingUpgradeLevel;
	public UpgradePanel _weaponTypeUpgradePanel;
	public UpgradePanel _weaponMaterialUpgradePanel;
	public UpgradePanel _weaponSharpnessUpgradePanel;
	public WeaponInformationPanel _currentWeaponPanel;
	public Player thePlayer;
	public Database theDatabase;
	/// <summary>
	/// Next upgrade for each weapon part; these are only set in SyncDisplay, and the tap handlers
	/// buy whatever is stored here.
	/// </summary>
	WeaponTypeUpgrade _nextWeaponType;
	WeaponMaterialUpgrade _nextWeaponMaterial;
	WeaponSharpnessUpgrade _nextWeaponSharpness;
	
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
	/// Cleared for the whole upgrade animation, because the cached next upgrades stay stale until
	/// it finishes.
	/// </summary>
	bool allowInput = true;

	
	void Start()
	{
		thePlayer = ObjectBroker.Get().ThePlayer;
		theDatabase = ObjectBroker.Get().Database;
		filter = ObjectBroker.Get().BattlefieldFilter;
		
		int curLevel = SerialisationHelper.GetBuildingLevel(OverworldActioner.Blacksmith);
		
		// The saved level counts from 1 while the table counts from 0: a saved level of 2 reads
		// entry 1.
		_buildingUpgradeLevel = theDatabase._blacksmithUpgradeLevels[curLevel - 1];
		
		_weaponTypeUpgradePanel.GetComponent<FingerTappable>().OnTap+=WeaponTypeUpgrade_OnTap;
		_weaponMaterialUpgradePanel.GetComponent<FingerTappable>().OnTap+=WeaponMaterialUpgrade_OnTap;
		_weaponSharpnessUpgradePanel.GetComponent<FingerTappable>().OnTap+=WeaponSharpnessUpgrade_OnTap;
		_upgradeButton.OnTap += _upgradeButton_OnTap;
		_backButton.OnTap+=_backButton_OnTap;
		
		_upgradeProgessBar.HideBars();
		
		SyncDisplay();
	}
	
	void _upgradeButton_OnTap (object sender, EventArgs e)
	{
		// With level N stored at index N-1, the current UpgradeLevel used as an index gives the
		// next level's entry; for example, level 1 reads index 1, which is level 2.
		BuildingUpgradeLevel nextLevel = theDatabase._blacksmithUpgradeLevels[_buildingUpgradeLevel.UpgradeLevel];
							
		// Gold, stone and wood costs pass through the filter before being compared; the wood
		// check, written as a negated less-than, means wood >= cost.
		bool canAfford = thePlayer.Gold >= filter.BuildingUpgradeCost(nextLevel.GoldCost) && 
						  thePlayer.CurrentStone >= filter.BuildingUpgradeCost(nextLevel.StoneCost) && 
						  !(thePlayer.CurrentWood < filter.BuildingUpgradeCost(nextLevel.WoodCost));

		UpgradeConfirmationGui upgrader = (UpgradeConfirmationGui)GameObject.Instantiate(_upgradeConfirmationPrefab,
		                                                                                 new Vector3(0f,0f,LayerHelp.UpgradeConfirmationLayer),
		                                                                                 Quaternion.identity);
		// The affordability flag and the OnUpgradeCommand callback are passed to the confirmation
		// window, which decides whether the callback runs.
		upgrader.LoadTo(nextLevel, "Upgrade the Blacksmith to\nunlock higher levels of\nweapon upgrades", canAfford, OnUpgradeCommand, this);
	}
	
	/// <summary>
	/// Runs when the confirmation window accepts. It advances to the next table entry using the
	/// same index rule, stores the new level, refreshes the screen and saves the player.
	/// </summary>
	public void OnUpgradeCommand()
	{
		BuildingUpgradeLevel nextLevel = this.theDatabase._blacksmithUpgradeLevels[_buildingUpgradeLevel.UpgradeLevel];
			
		this._buildingUpgradeLevel = nextLevel;
			
		SerialisationHelper.SetBuildingLevel(OverworldActioner.Blacksmith, _buildingUpgradeLevel.UpgradeLevel);
			
		// Resyncing gives the panels the new MaxUpgradeLevel cap and applies the Max Lvl state
		// when level 3 is reached.
		SyncDisplay();
		thePlayer.Save();
		
	}
	void _backButton_OnTap (object sender, EventArgs e)
	{
		CloseGui();
	}
	
	
	/// <summary>
	/// Rebuilds the panels from the player's current weapon, so it must run after each purchase to
	/// move each part on to its next step.
	/// </summary>
	void SyncDisplay()
	{
		CurrentDescriptor.SetText("Current Weapon:");
		Weapon currentWeapon = thePlayer.Weapon;
		
		_currentWeaponPanel.InitialiseToWeapon(currentWeapon);
		buildingNameMesh.SetText("Blacksmith Lv." + _buildingUpgradeLevel.UpgradeLevel);

		// The as-casts give null when the database returns an upgrade of another type.
		_nextWeaponType = theDatabase.GetNextUpgrade(currentWeapon.WeaponType) as WeaponTypeUpgrade;
		_nextWeaponMaterial = theDatabase.GetNextUpgrade(currentWeapon.Material) as WeaponMaterialUpgrade;
		_nextWeaponSharpness = theDatabase.GetNextUpgrade(currentWeapon.Sharpness) as WeaponSharpnessUpgrade;
		
		// Each panel receives the current part, the next step, the building's MaxUpgradeLevel cap,
		// and whether the player can afford that step now.
		_weaponTypeUpgradePanel.InitialiseTo(currentWeapon.WeaponType, 
		                                      _nextWeaponType, 
		                                      _buildingUpgradeLevel.MaxUpgradeLevel,
		                                      "Upgrade Weapon Type",
				                             thePlayer.CanAffordUpgrade(_nextWeaponType),
		                                      UpgradeType.Weapon);
		
		
		_weaponMaterialUpgradePanel.InitialiseTo(currentWeapon.Material, 
		                                      _nextWeaponMaterial, 
		                                      _buildingUpgradeLevel.MaxUpgradeLevel,
		                                      "Upgrade Weapon Material",
		                                      thePlayer.CanAffordUpgrade(_nextWeaponMaterial),
		                                      UpgradeType.Weapon);
		
		_weaponSharpnessUpgradePanel.InitialiseTo(currentWeapon.Sharpness, 
		                                      _nextWeaponSharpness, 
		                                      _buildingUpgradeLevel.MaxUpgradeLevel,
		                                      "Upgrade Weapon Sharpness",
		                                      thePlayer.CanAffordUpgrade(_nextWeaponSharpness),
		                                      UpgradeType.Weapon);
		
		// At level 3 the building upgrade button is greyed out, relabelled and has its collider
		// disabled, so no further building upgrades can be started from here.
		if(_buildingUpgradeLevel.UpgradeLevel == 3)
		{
			_upgradeButtonTextMesh.color = Color.grey;
			_upgradeButtonTextMesh.text = "Max Lvl!";
			_upgradeButtonTextMesh.Commit();
			_upgradeButton.collider.enabled = false;
		}
	}

	void WeaponTypeUpgrade_OnTap (object sender, EventArgs e)
	{
		// Taps are dropped while the upgrade animation is playing.
		if(!allowInput)
			return;
		
		if(!thePlayer.CanAffordUpgrade(_nextWeaponType))
			return;
		
		// Each currency cost is passed through the filter before being removed from the player.
		thePlayer.RemoveMoney(
			filter.WeaponUpgradeCost(_nextWeaponType.GoldCost),
			filter.WeaponUpgradeCost(_nextWeaponType.NuggetCost),
			filter.WeaponUpgradeCost(_nextWeaponType.ShardCost),
			filter.WeaponUpgradeCost(_nextWeaponType.CrystalCost));
		thePlayer.Weapon.WeaponType = _nextWeaponType;
		// Saving happens before the animation, so the new weapon part is already stored while the
		// progress bar is still filling.
		thePlayer.Save();
		
		// Disabling the back button stops CloseGui from destroying this object in the middle of
		// the coroutine; the coroutine enables it again when it finishes.
		_backButton.collider.enabled = false;
		_backButton.GetComponentInChildren<tk2dTextMesh>().color = Color.grey;
		_backButton.GetComponentInChildren<tk2dTextMesh>().Commit();
		
		// A higher upgrade level gives a longer bar: level 4 gives 2 seconds.
		StartCoroutine(AnticipationAnimation(_nextWeaponType.UpgradeLevel / 2f));
	}
	
	IEnumerator AnticipationAnimation(float secondsToDo)
	{
		allowInput = false;
		// The bar advances 100 steps per second, so 2 seconds gives upperBound 200 and i runs from
		// 0 to 199.
		float upperBound = secondsToDo*100f;
		
		_upgradeProgessBar.ShowBars();
		
		OverworldJukebox.Get().PlayWeaponUpgrade();
		
		for (int i = 0; i < upperBound; i++) {
		
			_upgradeProgessBar.SetBarPosition(0,upperBound,i);
			// Each wait spans at least one frame, so at low frame rates the bar runs longer than
			// secondsToDo.
			yield return new WaitForSeconds(0.01f);
		}

		_upgradeProgessBar.HideBars();
		
		OverworldJukebox.Get().PlayUpgradeComplete();
		OverworldAchievementWatcher watcher = ExtensionMethods.FindObjectOfType<OverworldAchievementWatcher>(this);
		// The achievement watcher is refreshed once the new weapon part is in place.
		watcher.Refresh();
		
		// Particles are parented to the current weapon panel at its local origin, so they play on
		// that panel.
		GameObject particles = (GameObject)GameObject.Instantiate(OnUpgradeParticlePrefab);
		particles.transform.parent = _currentWeaponPanel.transform;
		particles.transform.localPosition = Vector3.zero;
		// Fetches the next upgrades after the part that was just bought, so later taps target the
		// following step.
		SyncDisplay();
		
		_backButton.GetComponentInChildren<tk2dTextMesh>().color = Color.white;
		_backButton.GetComponentInChildren<tk2dTextMesh>().Commit();
		_backButton.collider.enabled = true;
		
		// Input opens again only after the display and the back button have been restored.
		allowInput = true;
	}
	
	void WeaponMaterialUpgrade_OnTap (object sender, EventArgs e)
	{
		if(!allowInput)
			return;
		
		if(!thePlayer.CanAffordUpgrade(_nextWeaponMaterial))
			return;
		
		thePlayer.RemoveMoney(
			filter.WeaponUpgradeCost(_nextWeaponMaterial.GoldCost),
			filter.WeaponUpgradeCost(_nextWeaponMaterial.NuggetCost),
			filter.WeaponUpgradeCost(_nextWeaponMaterial.ShardCost),
			filter.WeaponUpgradeCost(_nextWeaponMaterial.CrystalCost));
		thePlayer.Weapon.Material = _nextWeaponMaterial;
		thePlayer.Save();
		
		_backButton.collider.enabled = false;
		_backButton.GetComponentInChildren<tk2dTextMesh>().color = Color.grey;
		_backButton.GetComponentInChildren<tk2dTextMesh>().Commit();
		
		StartCoroutine(AnticipationAnimation(_nextWeaponMaterial.UpgradeLevel / 2f));
	}
	
	void WeaponSharpnessUpgrade_OnTap (object sender, EventArgs e)
	{
		if(!allowInput)
			return;
		
		if(!thePlayer.CanAffordUpgrade(_nextWeaponSharpness))
			return;

		thePlayer.RemoveMoney(
			filter.WeaponUpgradeCost(_nextWeaponSharpness.GoldCost),
			filter.WeaponUpgradeCost(_nextWeaponSharpness.NuggetCost),
			filter.WeaponUpgradeCost(_nextWeaponSharpness.ShardCost),
			filter.WeaponUpgradeCost(_nextWeaponSharpness.CrystalCost));
		thePlayer.Weapon.Sharpness = _nextWeaponSharpness;
		thePlayer.Save();
		
		_backButton.collider.enabled = false;
		_backButton.GetComponentInChildren<tk2dTextMesh>().color = Color.grey;
		_backButton.GetComponentInChildren<tk2dTextMesh>().Commit();
		
		StartCoroutine(AnticipationAnimation(_nextWeaponSharpness.UpgradeLevel / 2f));
	}

	#region implemented abstract members of OverworldGui
	
	/// <summary>
	/// Removes every handler that Start added, then plays the door sound and destroys the screen.
	/// </summary>
	public override void CloseGui ()
	{
		_weaponTypeUpgradePanel.GetComponent<FingerTappable>().OnTap-=WeaponTypeUpgrade_OnTap;
		_weaponMaterialUpgradePanel.GetComponent<FingerTappable>().OnTap-=WeaponMaterialUpgrade_OnTap;
		_weaponSharpnessUpgradePanel.GetComponent<FingerTappable>().OnTap-=WeaponSharpnessUpgrade_OnTap;
		
		_backButton.OnTap-=_backButton_OnTap;
		_upgradeButton.OnTap -=_upgradeButton_OnTap;
		OverworldJukebox.Get().PlayDoorClose();
		Destroy(gameObject);
	}
	
	#endregion
}
