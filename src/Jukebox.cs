using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sound effects in the dungeon: tile clicks, match sounds that climb with the combo, and the
/// reward ticker's win and fail.
/// </summary>
public class Jukebox : MonoBehaviour {
    public AudioSource oneShotSource;

    public AudioClip tileClick;
    public AudioClip powerupSuccess;
    public AudioClip powerupFail;

    /// <summary>
    /// One per combo step; combos longer than the list repeat the last clip.
    /// </summary>
    public List<AudioClip> matchSounds;

    private static Jukebox singleton;

    void Start() {
        oneShotSource.volume = SerialisationHelper.GetSoundVolume() / 100f;
    }

    /// <summary>
    /// Looked up once and cached, as OverworldJukebox does; null if the scene has none.
    /// </summary>
    public static Jukebox Get() {
        if (singleton == null) {
            singleton = (Jukebox)FindObjectOfType(typeof(Jukebox));
        }
        return singleton;
    }

    public void PlayMatchSound(int comboIndex) {
        oneShotSource.PlayOneShot(matchSounds[Mathf.Min(comboIndex, matchSounds.Count - 1)]);
    }

    public void PlayPowerupFail() {
        oneShotSource.PlayOneShot(powerupFail);
    }

    public void PlayPowerupSuccess() {
        oneShotSource.PlayOneShot(powerupSuccess);
    }

    public void PlayTileClick() {
        oneShotSource.PlayOneShot(tileClick);
    }
}
