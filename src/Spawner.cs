/*
 * On Start, looks up the named mob in the broker's database. If it is found, MobPrefab is created
 * at this spot as a sibling and initialised from the entry; timeSinceLastAttack is set to -99999
 * when neuterMob is set, and itemCarrying is passed on. In the editor a sphere of radius 5 marks
 * the spawner.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
	public string MobToSpawn;
    public bool SpawnChest;
	
	public RoomMob MobPrefab;
	public RoomChest ChestPrefab;
	
	public bool neuterMob;
	
	public string itemCarrying;

    public void OnDrawGizmos()
    {
        Gizmos.DrawSphere(transform.position, 5);
    }

    void Start()
    {
        Database database = ObjectBroker.Get().Database;

        // An empty name spawns nothing.
        if (MobToSpawn != string.Empty)
        {
			
			InactiveRoomMob mobtoSpawn = database._allRoomMobs.Find(o => o.MobName == MobToSpawn);
			
			// An unknown mob is logged and not spawned.
			if(mobtoSpawn == null)
			{
				Debug.Log("Could not find requested mob");
				return;
			}
										
			RoomMob newMob = Instantiate(MobPrefab,transform.position,Quaternion.identity) as RoomMob;
			newMob.Initialise(mobtoSpawn);
			
			// Parented to the spawner's parent rather than to the spawner.
			newMob.transform.parent = transform.parent;
			
			if(neuterMob)
			{
				newMob.timeSinceLastAttack = -99999;
			}

            // Only null is skipped; an empty string is still passed on.
            if (itemCarrying != null)
            {
                newMob.preDefinedRewardName = itemCarrying;
            }
		}
    }
}
