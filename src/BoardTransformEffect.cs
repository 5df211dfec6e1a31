using System;

/// <summary>
/// A scroll's effect on the board.
/// </summary>
[Serializable]
public class BoardTransformEffect : ItemEffectBase {
}
