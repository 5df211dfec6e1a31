using UnityEngine;

/// <summary>
/// Knob dragged sideways between two local x positions.
/// </summary>
public class Slider : MonoBehaviour {
    public float minX;
    public float maxX;

    /// <summary>
    /// Only the horizontal part of the drag moves the knob; delta is in screen pixels.
    /// </summary>
    public void MoveBy(Vector2 delta) {
        Vector3 worldDelta = Camera.main.ScreenToWorldPoint(delta) - Camera.main.ScreenToWorldPoint(Vector3.zero);
        Vector3 local = transform.localPosition;
        float x = Mathf.Min(Mathf.Max(local.x + worldDelta.x, minX), maxX);
        transform.localPosition = new Vector3(x, local.y, local.z);
    }
}
