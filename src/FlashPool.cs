using UnityEngine;

/// <summary>
/// Pool of flash effects, assigned to the ObjectBroker in the inspector.
/// </summary>
public class FlashPool : MonoBehaviour {
}
