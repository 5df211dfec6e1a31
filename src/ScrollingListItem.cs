using UnityEngine;

/// <summary>
/// One row of a ScrollingList; the row is a direct child of the list's object.
/// </summary>
public abstract class ScrollingListItem : MonoBehaviour {
    /// <summary>
    /// Row height in world units.
    /// </summary>
    public abstract float GetYSize();

    public abstract void Select();

    public abstract void Deselect();
}
