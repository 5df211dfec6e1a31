using UnityEngine;

/// <summary>
/// Marker for the chase's indicator object; the director only holds a reference to it.
/// </summary>
public class ChaseIndicator : MonoBehaviour {
}
