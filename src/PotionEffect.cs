/// <summary>
/// An effect of a quaffed potion.
/// </summary>
public enum PotionEffect {
    None
}
