using UnityEngine;

/// <summary>
/// The tutorial's content object; the broker hands out the portrait or wide one.
/// </summary>
public class TutorialPayload : MonoBehaviour {
}
