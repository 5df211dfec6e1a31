/// <summary>
/// The axis a line of the grid is dragged along.
/// </summary>
public enum ScrollDirection {
    Horizontal,
    Vertical
}
