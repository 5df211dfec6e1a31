using System;

/// <summary>
/// A room component dealt with, and how long after it appeared.
/// </summary>
public class RoomComponentCompleteEventArgs : EventArgs {
    public RoomComponent ComponentCompleted;
    public float CompleteTime;

    public RoomComponentCompleteEventArgs(RoomComponent component, float time) {
        ComponentCompleted = component;
        CompleteTime = time;
    }
}
