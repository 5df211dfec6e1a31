/// <summary>
/// Where a player attack came from; carried by AttackCommandEventArgs.
/// </summary>
public enum AttackSource {
}
