using UnityEngine;

/// <summary>
/// Bar with a marker that slides between two local x positions as CurrentValue goes from
/// MinValue to MaxValue.
/// </summary>
public class CompletionBar : MonoBehaviour {
    public float MinValue;
    public float MaxValue = 1f;
    public float CurrentValue;

    public Transform marker;
    public float startX;
    public float endX;

    void Update() {
        float fraction = (CurrentValue - MinValue) / (MaxValue - MinValue);
        Vector3 local = marker.localPosition;
        marker.localPosition = new Vector3(startX + (endX - startX) * fraction, local.y, local.z);
    }
}
