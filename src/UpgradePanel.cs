using UnityEngine;

/// <summary>
/// One upgrade line of a shop: the current level, the next upgrade's cost, and a tap target that
/// is enabled only when the next upgrade exists, the building allows it and the hero can pay.
/// </summary>
public class UpgradePanel : MonoBehaviour {
    public tk2dTextMesh titleMesh;
    public tk2dTextMesh levelMesh;
    public tk2dTextMesh statusMesh;
    public CurrencyDisplay costDisplay;

    /// <summary>
    /// next is null at the top upgrade. Costs are shown through the same filter the shop charges
    /// with: wood, stone and experience are the upgrade's nugget, shard and crystal costs.
    /// </summary>
    public void InitialiseTo(Upgrade current, Upgrade next, int maxUpgradeLevel, string title, bool canAfford, UpgradeType type) {
        titleMesh.SetText(title);
        levelMesh.SetText("Lv." + current.UpgradeLevel);

        bool available = next != null && next.UpgradeLevel <= maxUpgradeLevel;
        if (next == null) {
            statusMesh.SetText("Max Lvl!");
        } else if (!available) {
            statusMesh.SetText("Upgrade building");
        } else {
            statusMesh.SetText(string.Empty);
        }

        costDisplay.gameObject.SetActiveRecursively(available);
        if (available) {
            costDisplay.SetValues(Cost(type, next.GoldCost), Cost(type, next.NuggetCost), Cost(type, next.ShardCost), Cost(type, next.CrystalCost), 0);
        }

        bool tappable = available && canAfford;
        titleMesh.color = tappable ? Color.white : Color.grey;
        titleMesh.Commit();
        collider.enabled = tappable;
    }

    private int Cost(UpgradeType type, int cost) {
        BattlefieldFilter filter = ObjectBroker.Get().BattlefieldFilter;
        if (type == UpgradeType.Weapon) {
            return filter.WeaponUpgradeCost(cost);
        }
        if (type == UpgradeType.Armour) {
            return filter.ArmourUpgradeCost(cost);
        }
        if (type == UpgradeType.Staff) {
            return filter.StaffUpgradeCost(cost);
        }
        return filter.ShieldUpgradeCost(cost);
    }
}
