using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the grid objects belonging to one column of the grid.
/// </summary>
public class GridColumn : MonoBehaviour
{
    public GridObject[] _objectsInColumn;
	public GridColumn()
	{

	}

    internal IEnumerable<GridObject> GetItems()
    {
        return this._objectsInColumn;
    }

    /// <summary>
    /// Returns null if no object sits at the row, and throws if two do, because two objects in one
    /// cell is not allowed.
    /// </summary>
    internal GridObject GetItemAtRow(int row)
    {
        var objectsInRow = _objectsInColumn.Where(g => g.CurrentY == row);
        if (objectsInRow.Count() == 0)
        {
            return null;
        }
        if (objectsInRow.Count() > 1)
        {
            throw new System.InvalidOperationException("More than one item at that row");
        }
        return objectsInRow.First();
    }
}
