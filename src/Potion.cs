using System;

/// <summary>
/// A potion the alchemist offers once RankRequired is reached; whether it is active is kept by
/// SerialisationHelper under its name. While active it changes two values of the BattlefieldFilter,
/// each by its percent: the positive one for the better, the negative one for the worse.
/// </summary>
[Serializable]
public class Potion {
    public string PotionName;
    public string PositiveDescription;
    public string NegativeDescription;
    public string SpriteName;
    public Rank RankRequired;
    public PotionEffect PositiveEffect;
    public int PositivePercent;
    public PotionEffect NegativeEffect;
    public int NegativePercent;

    public static Potion Create(string potionName, string positiveDescription, string negativeDescription, string spriteName, Rank rankRequired,
            PotionEffect positiveEffect, int positivePercent, PotionEffect negativeEffect, int negativePercent) {
        Potion potion = new Potion();
        potion.PotionName = potionName;
        potion.PositiveDescription = positiveDescription;
        potion.NegativeDescription = negativeDescription;
        potion.SpriteName = spriteName;
        potion.RankRequired = rankRequired;
        potion.PositiveEffect = positiveEffect;
        potion.PositivePercent = positivePercent;
        potion.NegativeEffect = negativeEffect;
        potion.NegativePercent = negativePercent;
        return potion;
    }
}
