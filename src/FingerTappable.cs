using UnityEngine;

/// <summary>
/// Tap target driven by OverworldInputManager: Tap raises OnTap with this tappable as sender, and
/// Depressed/Release sink the object while a finger is on it.
/// </summary>
public class FingerTappable : MonoBehaviour {
    public event System.EventHandler OnTap;

    /// <summary>
    /// How far the object sinks while pressed, in screen pixels.
    /// </summary>
    public float pressPixels = 3f;

    private bool _pressed;
    private Vector3 _pressOffset;

    public void Tap() {
        if (OnTap != null) {
            OnTap(this, System.EventArgs.Empty);
        }
    }

    /// <summary>
    /// Moves down by pressPixels; a second press before Release does nothing more.
    /// </summary>
    public void Depressed() {
        if (_pressed) {
            return;
        }
        _pressed = true;
        _pressOffset = Camera.main.ScreenToWorldPoint(Vector3.zero) - Camera.main.ScreenToWorldPoint(Vector3.up * pressPixels);
        transform.position = transform.position + _pressOffset;
    }

    /// <summary>
    /// Moves back up by the same amount, so a move made while pressed is kept.
    /// </summary>
    public void Release() {
        if (!_pressed) {
            return;
        }
        _pressed = false;
        transform.position = transform.position - _pressOffset;
    }
}
