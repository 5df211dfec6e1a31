using UnityEngine;

/// <summary>
/// Landscape settings menu; while one exists, Escape does not open another.
/// </summary>
public class WideSettingsGui : MonoBehaviour {
}
