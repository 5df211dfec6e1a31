using UnityEngine;

/// <summary>
/// Reports the hub's achievements through Socialite: restoring buildings and fully upgrading the
/// weapon, armour, staff and shield.
/// </summary>
public class OverworldAchievementWatcher : MonoBehaviour {
    /// <summary>
    /// Re-checks everything each call; Socialite skips achievements already reported.
    /// </summary>
    public void Refresh() {
        Socialite socialite = this.FindObjectOfType<Socialite>();
        Player player = ObjectBroker.Get().ThePlayer;
        Database database = ObjectBroker.Get().Database;

        string[] buildings = {
            OverworldActioner.Blacksmith,
            OverworldActioner.Armourer,
            OverworldActioner.Jeweler,
            OverworldActioner.Puzzled,
            OverworldActioner.Trainer,
            OverworldActioner.Shieldmaker
        };
        int restored = 0;
        foreach (string building in buildings) {
            if (SerialisationHelper.GetBuildingLevel(building) > 0) {
                restored++;
            }
        }

        if (restored > 0) {
            socialite.ReportAchievement("Spot of DIY", 100);
        }
        if (restored == buildings.Length) {
            socialite.ReportAchievement("Home Improved", 100);
        }

        if (IsMaxed(database, player.Weapon.WeaponType, player.Weapon.Material, player.Weapon.Sharpness)) {
            socialite.ReportAchievement("Excalibur", 100);
        }
        if (IsMaxed(database, player.Armour.ArmourType, player.Armour.ArmourMaterial, player.Armour.ArmourHardness)) {
            socialite.ReportAchievement("Shining Armor", 100);
        }
        if (IsMaxed(database, player.Ring.RingSetting, player.Ring.RingMaterial, player.Ring.RingDecoration)) {
            socialite.ReportAchievement("Shall Not Pass", 100);
        }
        if (IsMaxed(database, player.Shield.ShieldType, player.Shield.ShieldMaterial, player.Shield.ShieldSize)) {
            socialite.ReportAchievement("Vibranium", 100);
        }
    }

    /// <summary>
    /// An item is maxed when none of its parts has a next upgrade.
    /// </summary>
    private bool IsMaxed(Database database, params Upgrade[] parts) {
        foreach (Upgrade part in parts) {
            if (database.GetNextUpgrade(part) != null) {
                return false;
            }
        }
        return true;
    }
}
