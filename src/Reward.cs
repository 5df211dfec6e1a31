using System;

/// <summary>
/// An entry of a reward roll chart.
/// </summary>
[Serializable]
public class Reward {
}
