/*
 * Brings saved rank progress in line with objective progress. On start it takes the shared
 * database from the object broker and, only when the serialisation helper asks for a rank fix,
 * marks as complete the rank tied to each finished objective.
 */
using UnityEngine;

public class RankFixer : MonoBehaviour {

    public Database theDatabase;

    // Use this for initialization
    void Start () {
        // The database is read here and not from the inspector, so FixRanks must not be called on
        // this component before Start has run unless theDatabase is set by hand.
        theDatabase = ObjectBroker.Get().Database;

        if (SerialisationHelper.DoRankFix())
            FixRanks();
    }

    public void FixRanks() {
        Debug.Log("Correcting Ranks...");

        // There are nine independent checks, each pairing one objective name with the rank of
        // index 1 to 9. Nothing exits early, so one pass can mark several ranks, in ascending
        // order.
        if (theDatabase.AllObjectives.Find(o => o.ObjectiveName == "Learn to Play")._isComplete) {
            theDatabase.SetRankComplete(theDatabase.AllRanks.Find(o => o.RankIndex == 1));
        }

        if (theDatabase.AllObjectives.Find(o => o.ObjectiveName == "Master Wayfarer")._isComplete) {
            theDatabase.SetRankComplete(theDatabase.AllRanks.Find(o => o.RankIndex == 2));
        }

        if (theDatabase.AllObjectives.Find(o => o.ObjectiveName == "Master Vagabond")._isComplete) {
            theDatabase.SetRankComplete(theDatabase.AllRanks.Find(o => o.RankIndex == 3));
        }

        if (theDatabase.AllObjectives.Find(o => o.ObjectiveName == "Master Crawler")._isComplete) {
            theDatabase.SetRankComplete(theDatabase.AllRanks.Find(o => o.RankIndex == 4));
        }

        if (theDatabase.AllObjectives.Find(o => o.ObjectiveName == "Master Scout")._isComplete) {
            theDatabase.SetRankComplete(theDatabase.AllRanks.Find(o => o.RankIndex == 5));
        }

        if (theDatabase.AllObjectives.Find(o => o.ObjectiveName == "Master Questor")._isComplete) {
            theDatabase.SetRankComplete(theDatabase.AllRanks.Find(o => o.RankIndex == 6));
        }

        if (theDatabase.AllObjectives.Find(o => o.ObjectiveName == "Master Adventurer")._isComplete) {
            theDatabase.SetRankComplete(theDatabase.AllRanks.Find(o => o.RankIndex == 7));
        }

        if (theDatabase.AllObjectives.Find(o => o.ObjectiveName == "Master Explorer")._isComplete) {
            theDatabase.SetRankComplete(theDatabase.AllRanks.Find(o => o.RankIndex == 8));
        }

        if (theDatabase.AllObjectives.Find(o => o.ObjectiveName == "DungeonMaster")._isComplete) {
            theDatabase.SetRankComplete(theDatabase.AllRanks.Find(o => o.RankIndex == 9));
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
} 
