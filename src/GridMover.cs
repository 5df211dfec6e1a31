/*
 * On Awake, finds the scene's TheGrid and this game object's GridObject, and keeps both in public
 * fields.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class GridMover : MonoBehaviour
{
    public TheGrid _myGrid;
    public GridObject _myGridObject;
    public GridMover()
    {
    }

    private void Awake()
    {
        _myGrid = (TheGrid) FindObjectOfType(typeof (TheGrid));
        _myGridObject = GetComponent<GridObject>();
    }

    public void MoveBy(int x, int y)
    {

    }
}
