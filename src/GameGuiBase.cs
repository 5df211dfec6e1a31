/*
 * Stores a tile X and Y pair, each exposed through a read-write property.
 */
using UnityEngine;

    public class GameGuiBase : MonoBehaviour
    {
        public int _tileX;
        public int TileX
        {
            get { return _tileX; }
            set { _tileX = value; }
        }

        private int _tileY;
        public int TileY
        {
            get { return _tileY; }
            set { _tileY = value; }
        }
    }
