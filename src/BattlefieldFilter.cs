using UnityEngine;

/// <summary>
/// Passes costs, damage and chances through the active potions and the acquired perks. Each potion
/// or perk acting on a value adds its percent to 100: a potion's +20 and a perk's -10 make 110%, so
/// a cost of 300 becomes 330. With none acting, every filter returns the value it is given.
/// </summary>
public class BattlefieldFilter : MonoBehaviour {

    public Rank battlefieldRank;

    /// <summary>
    /// Clears the last run's rank; the director sets this run's rank right after.
    /// </summary>
    public void Init() {
        battlefieldRank = null;
    }

    public int ArmourUpgradeCost(int cost) {
        return Change(PotionEffect.ArmourUpgradeCost, cost);
    }

    public int BuildingCost(int cost) {
        return Change(PotionEffect.BuildingCost, cost);
    }

    public int BuildingUpgradeCost(int cost) {
        return Change(PotionEffect.BuildingUpgradeCost, cost);
    }

    public int ShieldUpgradeCost(int cost) {
        return Change(PotionEffect.ShieldUpgradeCost, cost);
    }

    public int StaffUpgradeCost(int cost) {
        return Change(PotionEffect.StaffUpgradeCost, cost);
    }

    public int WeaponUpgradeCost(int cost) {
        return Change(PotionEffect.WeaponUpgradeCost, cost);
    }

    public int WeaponDamage(int damage) {
        return Change(PotionEffect.WeaponDamage, damage);
    }

    public float CriticalStrikeChance(float chance) {
        return chance * Percent(PotionEffect.CriticalStrikeChance) / 100f;
    }

    public float StaffEffectChance(float chance) {
        return chance * Percent(PotionEffect.StaffEffectChance) / 100f;
    }

    /// <summary>
    /// The boost each chain match gives, counted in matched items: 5 is one unit of chase progress.
    /// </summary>
    public int ChainBoostTime() {
        return Change(PotionEffect.ChainBoostTime, 5);
    }

    private int Change(PotionEffect value, int amount) {
        return Mathf.RoundToInt(amount * Percent(value) / 100f);
    }

    /// <summary>
    /// 100 plus the percents of the active potions and acquired perks that act on the value.
    /// </summary>
    private int Percent(PotionEffect value) {
        int percent = 100;
        Database database = ObjectBroker.Get().Database;
        foreach (Potion potion in database.AllPotions) {
            if (!SerialisationHelper.IsPotionActive(potion.PotionName)) {
                continue;
            }
            if (potion.PositiveEffect == value) {
                percent += potion.PositivePercent;
            }
            if (potion.NegativeEffect == value) {
                percent += potion.NegativePercent;
            }
        }
        foreach (Perk perk in database.AllPerks) {
            if (perk.Aquired && perk.Effect == value) {
                percent += perk.Percent;
            }
        }
        return percent;
    }
}
