using System;

/// <summary>
/// A skill the trainer teaches for gold and experience once the trainer reaches
/// UpgradeLevelRequired. Aquired is restored from the save by the Database. Once acquired it changes
/// one value of the BattlefieldFilter by Percent (negative for a cheaper cost).
/// </summary>
[Serializable]
public class Perk {
    public string PerkName;
    public string Description;
    public int GoldCost;
    public int ExperienceCost;
    public int UpgradeLevelRequired;
    public bool Aquired;
    public PotionEffect Effect;
    public int Percent;

    public static Perk Create(string perkName, string description, int goldCost, int experienceCost, int upgradeLevelRequired, PotionEffect effect, int percent) {
        Perk perk = new Perk();
        perk.PerkName = perkName;
        perk.Description = description;
        perk.GoldCost = goldCost;
        perk.ExperienceCost = experienceCost;
        perk.UpgradeLevelRequired = upgradeLevelRequired;
        perk.Effect = effect;
        perk.Percent = percent;
        return perk;
    }
}
