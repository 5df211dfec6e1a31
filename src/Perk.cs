using System;

/// <summary>
/// A skill the trainer teaches for gold and experience once the trainer reaches
/// UpgradeLevelRequired. Aquired is restored from the save by the Database.
/// </summary>
[Serializable]
public class Perk {
    public string PerkName;
    public string Description;
    public int GoldCost;
    public int ExperienceCost;
    public int UpgradeLevelRequired;
    public bool Aquired;

    public static Perk Create(string perkName, string description, int goldCost, int experienceCost, int upgradeLevelRequired) {
        Perk perk = new Perk();
        perk.PerkName = perkName;
        perk.Description = description;
        perk.GoldCost = goldCost;
        perk.ExperienceCost = experienceCost;
        perk.UpgradeLevelRequired = upgradeLevelRequired;
        return perk;
    }
}
