using UnityEngine;

/// <summary>
/// Base of the things in a room the hero deals with. Handled turns true once it has been dealt with,
/// and completion is published with the time since it appeared.
/// </summary>
public class RoomComponent : MonoBehaviour {

    public bool Handled;

    float spawnTime;

    protected void Awake() {
        spawnTime = Time.timeSinceLevelLoad;
    }

    public virtual void Activate() {
        Complete();
    }

    protected void Complete() {
        Handled = true;
        ObjectBroker.Get().EventPublisher.FireRoomComponentComplete(this, Time.timeSinceLevelLoad - spawnTime);
    }
}
