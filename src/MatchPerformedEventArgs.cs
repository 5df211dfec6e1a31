using System;

/// <summary>
/// One match of Amount tiles of MatchedType.
/// </summary>
public class MatchPerformedEventArgs : EventArgs {
    public BlockType MatchedType;
    public int Amount;

    public MatchPerformedEventArgs(BlockType matchType, int amount) {
        MatchedType = matchType;
        Amount = amount;
    }
}
