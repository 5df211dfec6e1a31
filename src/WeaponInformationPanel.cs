/*
 * Fills a title mesh and a detail mesh to describe one equipment item. Each InitialiseTo method
 * sets the title and builds a multi-line detail string from the levels of the item's parts. Only
 * the weapon and staff texts add a damage range, taken from the item's own minimum and maximum
 * damage.
 */
using UnityEngine;

/// <summary>
/// Shows the hero's current weapon, armour, staff or shield: the level of each of its three parts
/// and, for the weapon and staff, the damage range.
/// </summary>
public class WeaponInformationPanel : MonoBehaviour {
    public tk2dTextMesh titleMesh;
    public tk2dTextMesh detailMesh;

    public void InitialiseToWeapon(Weapon weapon) {
        titleMesh.SetText("Weapon");
        // Each call replaces the whole text, so only the last item shown stays, and every part
        // must be set because each level is read through it.
        detailMesh.SetText("Type Lv." + weapon.WeaponType.UpgradeLevel
            + "\nMaterial Lv." + weapon.Material.UpgradeLevel
            + "\nSharpness Lv." + weapon.Sharpness.UpgradeLevel
            + "\nDamage " + weapon.GetMinDamage() + "-" + weapon.GetMaxDamage());
    }

    public void InitialiseToArmour(Armour armour) {
        titleMesh.SetText("Armor");
        detailMesh.SetText("Type Lv." + armour.ArmourType.UpgradeLevel
            + "\nMaterial Lv." + armour.ArmourMaterial.UpgradeLevel
            + "\nHardness Lv." + armour.ArmourHardness.UpgradeLevel);
    }

    /// <summary>
    /// The staff is shown from a Ring, labelling its RingSetting part as the gem.
    /// </summary>
    public void InitialiseToRing(Ring ring) {
        titleMesh.SetText("Staff");
        detailMesh.SetText("Gem Lv." + ring.RingSetting.UpgradeLevel
            + "\nMaterial Lv." + ring.RingMaterial.UpgradeLevel
            + "\nDecoration Lv." + ring.RingDecoration.UpgradeLevel
            + "\nDamage " + ring.GetMinDamage() + "-" + ring.GetMaxDamage());
    }

    public void InitialiseToShield(Shield shield) {
        titleMesh.SetText("Shield");
        detailMesh.SetText("Type Lv." + shield.ShieldType.UpgradeLevel
            + "\nMaterial Lv." + shield.ShieldMaterial.UpgradeLevel
            + "\nSize Lv." + shield.ShieldSize.UpgradeLevel);
    }
}
