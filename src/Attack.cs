using System.Collections.Generic;

/// <summary>
/// An attack made by a swipe, with the tiles it lands on in swipe order.
/// </summary>
public class Attack {
    public AttackDirection Direction;
    public List<GridObject> OnTargets = new List<GridObject>();
}
