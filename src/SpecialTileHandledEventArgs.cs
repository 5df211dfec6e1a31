using System;

/// <summary>
/// The grid cell of the special tile that was handled.
/// </summary>
public class SpecialTileHandledEventArgs : EventArgs {
    public int X;
    public int Y;

    public SpecialTileHandledEventArgs(int x, int y) {
        X = x;
        Y = y;
    }
}
