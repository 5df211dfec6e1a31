using System;
using UnityEngine;

/// <summary>
/// Asks before a building upgrade. Confirming pays the filtered cost, calls the caller back and
/// closes; the caller menu is disabled meanwhile so Escape closes only this.
/// </summary>
public class UpgradeConfirmationGui : OverworldGui {
    public tk2dTextMesh descriptionMesh;
    public CurrencyDisplay costDisplay;
    public FingerTappable confirmButton;
    public tk2dTextMesh confirmButtonTextMesh;
    public FingerTappable cancelButton;

    public BuildingUpgradeLevel _level;
    private Action _onConfirm;
    private OverworldGui _caller;

    /// <summary>
    /// Called right after Instantiate. Without canAfford the confirm button is greyed and cannot
    /// be tapped.
    /// </summary>
    public void LoadTo(BuildingUpgradeLevel level, string description, bool canAfford, Action onConfirm, OverworldGui caller) {
        _level = level;
        _onConfirm = onConfirm;
        _caller = caller;
        _caller.enabled = false;

        BattlefieldFilter filter = ObjectBroker.Get().BattlefieldFilter;
        descriptionMesh.SetText(description);
        costDisplay.SetValues(filter.BuildingUpgradeCost(level.GoldCost),
            filter.BuildingUpgradeCost(level.WoodCost),
            filter.BuildingUpgradeCost(level.StoneCost), 0, 0);

        if (!canAfford) {
            confirmButtonTextMesh.color = Color.grey;
            confirmButtonTextMesh.Commit();
            confirmButton.collider.enabled = false;
        }

        confirmButton.OnTap += confirmButton_OnTap;
        cancelButton.OnTap += cancelButton_OnTap;
    }

    /// <summary>
    /// Pays before the callback, so the caller's save includes the payment.
    /// </summary>
    private void confirmButton_OnTap(object sender, EventArgs e) {
        BattlefieldFilter filter = ObjectBroker.Get().BattlefieldFilter;
        ObjectBroker.Get().ThePlayer.RemoveMoney(
            filter.BuildingUpgradeCost(_level.GoldCost),
            filter.BuildingUpgradeCost(_level.WoodCost),
            filter.BuildingUpgradeCost(_level.StoneCost),
            0);
        OverworldJukebox.Get().PlayBuildingRepair();
        _onConfirm();
        CloseGui();
    }

    private void cancelButton_OnTap(object sender, EventArgs e) {
        CloseGui();
    }

    public override void CloseGui() {
        confirmButton.OnTap -= confirmButton_OnTap;
        cancelButton.OnTap -= cancelButton_OnTap;
        _caller.enabled = true;
        Destroy(gameObject);
    }
}
