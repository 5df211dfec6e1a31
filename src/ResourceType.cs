/// <summary>
/// The resources a run can pay out.
/// </summary>
public enum ResourceType {
    Wood,
    Stone,
    Gold,
    Experience,
    Score,
    Gems
}
