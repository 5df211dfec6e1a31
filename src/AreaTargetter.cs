/*
 * Snaps a targeting marker onto grid cells and collects the grid objects its area covers. Init
 * runs once and builds a snap point for each cell far enough from the edges for the area to fit,
 * mapping each point to the object in that cell. TargetPosition moves the marker to the nearest
 * point and records that object. GetTargets then gathers that object and, depending on size, its
 * orthogonal and diagonal neighbours.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// GENERIC GAME LOGIC - change with care
/// </summary>
public class AreaTargetter : MonoBehaviour
{
    public List<Vector3> validTargetPoints = new List<Vector3>();
    public Dictionary<Vector3, GridObject> itemsAtPoints = new Dictionary<Vector3, GridObject>();
    public int size;
    private float amountEitherSizeRequired;
    public int actualSizeClass;
    public TheGrid _gridReference;
    public GridObject currentTarget;
    public bool ignoreCenter;
    private bool loaded;
    private float myMagicFloat = 0.975f;
    private float myMagicYFloat = -1.0f;

    public TheGrid GridReference
    {
        get
        {
            return _gridReference;
        }
        set
        {
            _gridReference = value;
        }
    }

    private void Start()
    {
        Init();
    }

    public void Init()
    {
        if (loaded)
        {
            return;
        }

        loaded = true;
  
        // Integer division happens before the float conversion: size 3 gives a margin of 1 cell,
        // sizes 1 and 2 give 0, and size 5 gives 2.
        amountEitherSizeRequired = (size - 1) / 2;
        // Cells inside the margin of any edge are skipped, so the area centred on each snap point
        // stays inside the grid.
        for (int x = 0; x < _gridReference.XSize; x++)
        {
            if (x < amountEitherSizeRequired)
            {
                continue;
            }

            if (x > _gridReference.XSize - 1 - amountEitherSizeRequired)
            {
                continue;
            }

            for (int y = 0; y < _gridReference.YSize; y++)
            {
                if (y < amountEitherSizeRequired)
                {
                    continue;
                }

                if (y > _gridReference.YSize - 1 - amountEitherSizeRequired)
                {
                    continue;
                }
                // Snap x is the column's offset from 3 times the cell width times myMagicFloat; y
                // is the grid's own mapping plus myMagicYFloat, and z puts the marker on the
                // targetter layer.
                var offsetX = x - 3;
                var trueX = offsetX * (_gridReference._cellSize.x * myMagicFloat);

                var trueY = _gridReference.GridSpaceToWorldSpace(x, y).y + myMagicYFloat;
                var position = new Vector3(trueX, trueY, LayerHelp.TargetterLayer);
                validTargetPoints.Add(position);
                // Stores the object in the cell when Init ran; later lookups return that same
                // object even if it has moved.
                itemsAtPoints[position] = _gridReference.GetGridItemAt(x, y);
            }


        }
    }

    internal void TargetPosition(Vector3 targetPosition)
    {
        var actualTarget = GetNearestTargetTo(targetPosition);

        currentTarget = itemsAtPoints[actualTarget];

        this.transform.position = actualTarget;
    }

    /// <summary>
    /// Scans all points by distance. First throws InvalidOperationException when no points exist,
    /// for example when the margin excludes every cell.
    /// </summary>
    private Vector3 GetNearestTargetTo(Vector3 targetPosition)
    {
        return validTargetPoints.OrderBy(t => Vector3.Distance(targetPosition, t)).First();
    }

    /// <summary>
    /// Neighbours come from currentTarget's current indices. The order is the centre (unless
    /// ignored), then y+1, y-1, x+1 and x-1 for size 2 or more, then the four diagonals for size 3
    /// or more, each skipped at grid edges. Sizes above 3 add nothing more, so a full 3x3 block
    /// yields 9 objects.
    /// </summary>
    internal List<GridObject> GetTargets()
    {
        List<GridObject> validGridObjects = new List<GridObject>();
        if (!ignoreCenter)
        {
            validGridObjects.Add(this.currentTarget);
        }

        if (size >= 2)
        {
            if (currentTarget.CurrentY < _gridReference.YSize - 1)
            {
                validGridObjects.Add(_gridReference.GetGridItemAt(currentTarget.CurrentX, currentTarget.CurrentY + 1));
            }

            if (currentTarget.CurrentY > 0)
            {
                validGridObjects.Add(_gridReference.GetGridItemAt(currentTarget.CurrentX, currentTarget.CurrentY - 1));
            }

            if (currentTarget.CurrentX < _gridReference.XSize - 1)
            {
                validGridObjects.Add(_gridReference.GetGridItemAt(currentTarget.CurrentX + 1, currentTarget.CurrentY));
            }

            if (currentTarget.CurrentX > 0)
            {
                validGridObjects.Add(_gridReference.GetGridItemAt(currentTarget.CurrentX - 1, currentTarget.CurrentY));
            }
        }

        if (size >= 3)
        {
            if (currentTarget.CurrentX < _gridReference.XSize - 1 && currentTarget.CurrentY < _gridReference.YSize - 1)
            {
                validGridObjects.Add(_gridReference.GetGridItemAt(currentTarget.CurrentX + 1, currentTarget.CurrentY + 1));
            }

            if (currentTarget.CurrentX > 0 && currentTarget.CurrentY < _gridReference.YSize - 1)
            {
                validGridObjects.Add(_gridReference.GetGridItemAt(currentTarget.CurrentX - 1, currentTarget.CurrentY + 1));
            }

            if (currentTarget.CurrentX < _gridReference.XSize - 1 && currentTarget.CurrentY > 0)
            {
                validGridObjects.Add(_gridReference.GetGridItemAt(currentTarget.CurrentX + 1, currentTarget.CurrentY - 1));
            }

            if (currentTarget.CurrentX > 0 && currentTarget.CurrentY > 0)
            {
                validGridObjects.Add(_gridReference.GetGridItemAt(currentTarget.CurrentX - 1, currentTarget.CurrentY - 1));
            }
        }

        return validGridObjects;
    }

}
