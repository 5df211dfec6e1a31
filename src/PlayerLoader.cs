using UnityEngine;

/// <summary>
/// The game's start, placed in every scene: makes the hero once, from the saved record when there is
/// one, else a fresh hero. The hero survives scene loads, so later scenes find it and make none.
/// </summary>
public class PlayerLoader : MonoBehaviour {
    public Player playerPrefab;

    void Awake() {
        if (Player.Get() != null) {
            return;
        }
        string saved = SerialisationHelper.GetSavedPlayer();
        if (saved != null) {
            Player.Deserialize(saved, playerPrefab);
        }
        else {
            ((Player)Instantiate(playerPrefab)).Init();
        }
    }
}
