using UnityEngine;

/// <summary>
/// Prefab type of the hint shown for a potential match.
/// </summary>
public class PotentialMatchVis : MonoBehaviour {
}
