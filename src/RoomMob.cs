/// <summary>
/// A mob placed in a room, made from its template.
/// </summary>
public class RoomMob : RoomComponent {

    public InactiveRoomMob _baseMob;

    public string preDefinedRewardName;

    public float timeSinceLastAttack;

    public void Initialise(InactiveRoomMob mob) {
        _baseMob = mob;
    }
}
