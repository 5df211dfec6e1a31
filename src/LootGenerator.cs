using UnityEngine;

/// <summary>
/// Scene object that stands for the loot tables; the hero looks it up when set up.
/// </summary>
public class LootGenerator : MonoBehaviour {
}
