/*
 * Links a tile object to its GridObject and stores the tile's name.
 */
using UnityEngine;

public class GridObjectBehaviour : MonoBehaviour
{

    public GridObject Griddy;
    public string _tileName;
    public string TileName {
        get
        {
            return _tileName;
        }
        set
        {
            _tileName = value;
        }
    }
}
