/*
 * Runs the trainer building screen, where the player buys perks and upgrades the building. Start
 * reads the saved building level, builds one PerkHeader for each perk that level unlocks and wires
 * up the buttons. Selecting a list item enables the train button only when the perk is affordable
 * and not yet acquired. Training or upgrading saves the player and calls UpdateHeaders, which
 * re-inits each header's affordability and reloads the list sorted by CustomCompare. After Start,
 * currentItems refers to the same list object as allItems, which holds every header created so
 * far.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewTrainerGui : OverworldGui {

	public List<ScrollingListItem> allItems = new List<ScrollingListItem>();
	public BuildingUpgradeLevel _buildingUpgradeLevel;
	public tk2dTextMesh _upgradeButtonTextMesh;
	public UpgradeConfirmationGui _upgradeConfirmationPrefab;
	public tk2dTextMesh buildingNameMesh;
	public ScrollingList _scrollingPerkList;
	public tk2dTextMesh _trainButtonTextMesh;


	public Player _thePlayer;
	public FingerTappable _trainButton;
	public FingerTappable _upgradeButton;
	public FingerTappable _backButton;

	public PerkHeader _perkHeaderPrefab;

	public Database theDatabase;

	public BattlefieldFilter filter;

	public List<ScrollingListItem> currentItems;
	public Perk selectedPerk;

	// Use this for initialization
	void Start() {
		theDatabase = ObjectBroker.Get().Database;
		_thePlayer = ObjectBroker.Get().ThePlayer;
		filter = ObjectBroker.Get().BattlefieldFilter;

		int currentBuildingLevel = SerialisationHelper.GetBuildingLevel(OverworldActioner.Trainer);
		// Levels are stored one per index starting at level 1, so level n is at index n - 1. A
		// saved level of 0, or one beyond the table, would index out of range here.
		_buildingUpgradeLevel = theDatabase._trainerUpgradeLevels[currentBuildingLevel - 1];
		buildingNameMesh.SetText("Trainer Lv." + _buildingUpgradeLevel.UpgradeLevel);

		List<ScrollingListItem> items = CreateHeaders();
		currentItems = items;
		_scrollingPerkList.LoadItems(items, false);
		_scrollingPerkList.SelectedItemChanged += _scrollingPerkList_SelectedItemChanged;

		_backButton.OnTap += _backButton_OnTap;
		_trainButton.OnTap += _trainButton_OnTap;
		_upgradeButton.OnTap += _upgradeButton_OnTap;
		_trainButtonTextMesh.color = Color.grey;
		_trainButtonTextMesh.Commit();
		_trainButton.collider.enabled = false;
		SyncUpgradeState();
	}

	private void _upgradeButton_OnTap(object sender, EventArgs e) {
		// Indexing by the current level gives the next level, because level n sits at index n - 1:
		// from level 2 this reads index 2, which holds level 3. SyncUpgradeState turns this button
		// off at level 4.
		BuildingUpgradeLevel nextlevel = theDatabase._trainerUpgradeLevels[_buildingUpgradeLevel.UpgradeLevel];

		// Each cost passes through the battlefield filter before it is compared. canAfford goes to
		// the confirmation dialog along with OnUpgradeCommand, which the dialog is given to call.
		bool canAfford = _thePlayer.Gold >= filter.BuildingUpgradeCost(nextlevel.GoldCost) &&
			_thePlayer.CurrentStone >= filter.BuildingUpgradeCost(nextlevel.StoneCost) &&
			_thePlayer.CurrentWood >= filter.BuildingUpgradeCost(nextlevel.WoodCost);

		UpgradeConfirmationGui upgradeConfirmationGui = (UpgradeConfirmationGui)Instantiate(_upgradeConfirmationPrefab,
			new Vector3(
				0,
				0,
				LayerHelp.UpgradeConfirmationLayer),
		Quaternion.identity);

		upgradeConfirmationGui.LoadTo(nextlevel, "Upgrade the Trainer to\nunlock more powerful\nperks", canAfford, OnUpgradeCommand, this);
	}

	/// <summary>
	/// Saves the new level before refreshing the labels and the perk list, which gains the perks
	/// the new level unlocks.
	/// </summary>
	public void OnUpgradeCommand () {
		BuildingUpgradeLevel nextLevel = theDatabase._trainerUpgradeLevels[_buildingUpgradeLevel.UpgradeLevel];
		_buildingUpgradeLevel = nextLevel;
		SerialisationHelper.SetBuildingLevel(OverworldActioner.Trainer, _buildingUpgradeLevel.UpgradeLevel);
		_thePlayer.Save();
		SyncUpgradeState();
		// The return value is not needed here: CreateHeaders adds the newly unlocked headers into
		// allItems, and currentItems is that same list, so UpdateHeaders reaches them.
		CreateHeaders();
		UpdateHeaders();
	}

	private void SyncUpgradeState() {
		buildingNameMesh.SetText("Trainer Lv." + _buildingUpgradeLevel.UpgradeLevel);

		// Level 4 is treated as the top: the button is greyed, relabelled and has its collider
		// turned off, so it cannot be tapped again. Below level 4 the button is left as it is.
		if (_buildingUpgradeLevel.UpgradeLevel == 4) {
			_upgradeButtonTextMesh.color = Color.grey;
			_upgradeButtonTextMesh.text = "Max Lvl!";
			_upgradeButtonTextMesh.Commit();
			_upgradeButton.collider.enabled = false;
		}
	}

	private void _trainButton_OnTap(object sender, EventArgs e) {
		// Affordability is not checked again here. A tap only arrives while the collider is on,
		// and the selection handler turns it on only for an affordable, unacquired perk.
		if (selectedPerk == null || selectedPerk.Aquired) {
			return;
		}
		_thePlayer.RemoveMoney(selectedPerk.GoldCost, 0, 0, selectedPerk.ExperienceCost);

		OverworldJukebox.Get().PlayPerkTrain();
		theDatabase.SetPerkOwned(selectedPerk);
		// Deselecting comes first. UpdateHeaders then re-inits every header against the new
		// experience total and re-sorts the list, so the perk just bought moves below the
		// unacquired ones.
		_scrollingPerkList.Deselect();
		UpdateHeaders();
		_thePlayer.Save();
	}

	private void UpdateHeaders() {
		foreach (var header in currentItems) {
			PerkHeader asPerkHeader = header.GetComponent<PerkHeader>();
			// Here a header counts as affordable on experience alone.
			bool affordable = _thePlayer.Experience >= asPerkHeader.UnderlyingPerk.ExperienceCost;
			asPerkHeader.Init(affordable);
		}
		currentItems = GetSortedItems();
		_scrollingPerkList.LoadItems(currentItems, true);
	}

	private void _backButton_OnTap(object sender, EventArgs e) {
		CloseGui();
	}

	public override void CloseGui() {
		_scrollingPerkList.SelectedItemChanged -= _scrollingPerkList_SelectedItemChanged;
		_backButton.OnTap -= _backButton_OnTap;
		_trainButton.OnTap -= _trainButton_OnTap;
		OverworldJukebox.Get().PlayDoorClose();
		Destroy(gameObject);
	}

	private List<ScrollingListItem> CreateHeaders() {
		foreach (Perk perk in theDatabase.AllPerks) {
			if (perk.UpgradeLevelRequired > _buildingUpgradeLevel.UpgradeLevel) { continue; }
			// After an upgrade only the perks it unlocked are added.
			if (allItems.Exists(item => ((PerkHeader)item).UnderlyingPerk == perk)) { continue; }
			PerkHeader newPerkHeader = (PerkHeader)Instantiate(_perkHeaderPrefab);
			newPerkHeader.UnderlyingPerk = perk;

			allItems.Add(newPerkHeader);

			newPerkHeader.transform.parent = _scrollingPerkList.transform;
			bool affordable = _thePlayer.Experience >= newPerkHeader.UnderlyingPerk.ExperienceCost;
			newPerkHeader.Init(affordable);
		}

		return GetSortedItems();
	}

	private List<ScrollingListItem> GetSortedItems() {
		// Sorts allItems in place and returns that same list, so every caller shares one list
		// instance.
		allItems.Sort(CustomCompare);
		return allItems;
	}

	

	/// <summary>
	/// Unacquired perks come before acquired ones, and within each group lower experience cost
	/// comes first. For example: unacquired 50, then unacquired 100, then acquired 10. Both items
	/// must be PerkHeaders, or an as cast yields null and the member access throws.
	/// </summary>
	public int CustomCompare(ScrollingListItem x, ScrollingListItem y) {
		var a = x as PerkHeader;
		var b = y as PerkHeader;
		if (a.UnderlyingPerk.Aquired && !b.UnderlyingPerk.Aquired) { return 1; }
		if (!a.UnderlyingPerk.Aquired && b.UnderlyingPerk.Aquired) { return -1; }
		if (a.UnderlyingPerk.ExperienceCost > b.UnderlyingPerk.ExperienceCost) {
			return 1;
		} else if (a.UnderlyingPerk.ExperienceCost < b.UnderlyingPerk.ExperienceCost) {
			return -1;
		} else {
			return 0;
		}
	}

	private void _scrollingPerkList_SelectedItemChanged(object sender, EventArgs<ScrollingListItem> e) {
		OverworldJukebox.Get().PlayPerkSelect();
		selectedPerk = (e.TheValue as PerkHeader).UnderlyingPerk;
		// The train button is lit and tappable only when Player.CanAfford accepts the perk and the
		// perk is not yet acquired; otherwise it is greyed with its collider off.
		if (_thePlayer.CanAfford(selectedPerk) && !selectedPerk.Aquired) {
			_trainButtonTextMesh.color = Color.white;
			_trainButtonTextMesh.Commit();
			_trainButton.collider.enabled = true;
		} else {
			_trainButtonTextMesh.color = Color.grey;
			_trainButtonTextMesh.Commit();
			_trainButton.collider.enabled = false;
		}
	}
}
