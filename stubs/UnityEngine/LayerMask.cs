// Stand-in for UnityEngine.LayerMask: layer names to numbers (Unity's built-in layers and the game's own).
using System.Collections.Generic;

namespace UnityEngine {
    public struct LayerMask {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "UI", 5 },
            { "Player", 8 },
            { "ScrollableListItem", 9 },
        };

        /// <summary>The layer's number, -1 for an unknown name.</summary>
        public static int NameToLayer(string layerName) {
            int layer;
            return layers.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }
}
