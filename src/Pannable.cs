using UnityEngine;

/// <summary>
/// Object dragged around with the finger, kept within a box of world positions.
/// </summary>
public class Pannable : MonoBehaviour {
    public float minX = float.MinValue;
    public float maxX = float.MaxValue;
    public float minY = float.MinValue;
    public float maxY = float.MaxValue;

    /// <summary>
    /// delta is in screen pixels and is turned into world units through the main camera.
    /// </summary>
    public void MoveBy(Vector2 delta) {
        Vector3 worldDelta = Camera.main.ScreenToWorldPoint(delta) - Camera.main.ScreenToWorldPoint(Vector3.zero);
        Vector3 moved = transform.position + worldDelta;
        transform.position = new Vector3(
            Mathf.Min(Mathf.Max(moved.x, minX), maxX),
            Mathf.Min(Mathf.Max(moved.y, minY), maxY),
            transform.position.z);
    }
}
