using System;

/// <summary>
/// A potion the alchemist offers once RankRequired is reached; whether it is active is kept by
/// SerialisationHelper under its name.
/// </summary>
[Serializable]
public class Potion {
    public string PotionName;
    public string PositiveDescription;
    public string NegativeDescription;
    public string SpriteName;
    public Rank RankRequired;

    public static Potion Create(string potionName, string positiveDescription, string negativeDescription, string spriteName, Rank rankRequired) {
        Potion potion = new Potion();
        potion.PotionName = potionName;
        potion.PositiveDescription = positiveDescription;
        potion.NegativeDescription = negativeDescription;
        potion.SpriteName = spriteName;
        potion.RankRequired = rankRequired;
        return potion;
    }
}
