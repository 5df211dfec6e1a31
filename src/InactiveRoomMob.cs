/// <summary>
/// Template of a mob that can appear in a room.
/// </summary>
public class InactiveRoomMob {
    public string MobName;
    public string SpriteName;
    public bool IsBoss;
    public bool IsRanged;
    public float PhysicalModifier;

    public static InactiveRoomMob Create(string mobName, string spriteName, bool isBoss, bool isRanged, float physicalModifier) {
        InactiveRoomMob mob = new InactiveRoomMob();
        mob.MobName = mobName;
        mob.SpriteName = spriteName;
        mob.IsBoss = isBoss;
        mob.IsRanged = isRanged;
        mob.PhysicalModifier = physicalModifier;
        return mob;
    }
}
