using UnityEngine;

/// <summary>
/// Portrait settings menu; while one exists, Escape does not open another.
/// </summary>
public class SettingsGui : MonoBehaviour {
}
