using UnityEngine;

/// <summary>
/// A spot in the hub the character can walk to. Its GameObject name says which building menu
/// opens on arrival; taps come through the FingerTappable on the same object.
/// </summary>
public class NavPoint : MonoBehaviour {
}
