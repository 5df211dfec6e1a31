/// <summary>
/// Where a payout came from; objective gold is counted apart from corridor gold.
/// </summary>
public enum RewardSource {
    Unspecified,
    Objective,
    Other
}
