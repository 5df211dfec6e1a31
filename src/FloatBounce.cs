using UnityEngine;

/// <summary>
/// Bobs the object gently up and down until it is removed.
/// </summary>
public class FloatBounce : MonoBehaviour {
    public float height = 2f;
    public float period = 1.5f;

    private float elapsed;
    private float appliedOffset;

    void Update() {
        elapsed += Time.deltaTime;
        float offset = height * (1f - Mathf.Cos(elapsed / period * 2f * Mathf.PI)) / 2f;
        // Only the change is applied, so other movement of the object is kept.
        transform.position = transform.position + Vector3.up * (offset - appliedOffset);
        appliedOffset = offset;
    }
}
