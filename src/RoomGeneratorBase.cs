/*
 * Base class for room generators, with two stateful rolls. One decides when to change the room,
 * the other whether to spawn, and each updates its counters.
 */
using UnityEngine;

public abstract class RoomGeneratorBase : MonoBehaviour
{
    public abstract void JustInTimeSpawn(Vector3 position, Room roomParent);
    public int minBeforeRoomChange = 3;
    public int maxBeforeRoomChange = 8;

    public int roomsSinceLastChange;

    public float desiredSpawnToNoSpawnRatio = 0.4f;
    public int timesNotSpawned = 2;
    public int timesSpawned = 1;

    public bool ShouldGenerateNewRoom(float unlockablePreference, float unlockablePreferenceThreshold)
    {
        if (unlockablePreference < unlockablePreferenceThreshold) {
            roomsSinceLastChange++;
            return false;
        }
        if (roomsSinceLastChange < minBeforeRoomChange) {
            roomsSinceLastChange++;
            return false;
        }
        if (roomsSinceLastChange > maxBeforeRoomChange) {
            roomsSinceLastChange = 0;
            return true;
        }

        // With a maximum of 8 and a count of 4, the chance is 4/8 = 0.5. From the minimum of 3 the
        // chance grows with each room, until a count above 8 forces a change.
        var ratio = ((roomsSinceLastChange*1f)/(maxBeforeRoomChange*1f));

        var roll = Random.Range(0f, 1f);

        if (roll < ratio) {
            roomsSinceLastChange = 0;
            return true;
        }

        roomsSinceLastChange++;
        return false;
    }

    public bool DoStatefulSpawnRoll()
    {
        // This divides times spawned by times not spawned. With the defaults, 0.5 - 0.4 = 0.1
        // gives a total of 55, so only rolls of 56 to 99 spawn, 44 in 100. After a spawn the total
        // rises to 80, lowering the next chance.
        float currentSpawnRatio = (timesSpawned*1f/timesNotSpawned*1f) - desiredSpawnToNoSpawnRatio;

        var currentTotal = 50 + (System.Convert.ToInt32(50*currentSpawnRatio));

        var roll = Random.Range(0, 100);

        if (roll > currentTotal) {
            timesSpawned++;
            return true;
        }

        timesNotSpawned++;
        return false;

    }


}
