/*
 * Plays overworld music and sound effects through three sources: musicSource for tracks,
 * oneShotSource for effects that may overlap, and itemUpgradeSource for upgrade sounds that
 * replace one another. Other code reaches it through Get, which finds the scene instance on first
 * use and caches it. Start applies the saved music and sound volumes.
 */
using UnityEngine;
using System.Collections.Generic;

public class OverworldJukebox : MonoBehaviour {

    public AudioSource musicSource;
    public AudioSource oneShotSource;
    public AudioSource itemUpgradeSource;

    public List<AudioClip> musicTracks;
    public AudioClip Jump;
    public AudioClip DoorOpen;
    public AudioClip DoorClose;
    public AudioClip WeaponUpgrade;
    public AudioClip ArmourUpgrade;
    public AudioClip StaffUpgrade;
    public AudioClip UpgradeComplete;
    public AudioClip BuildingUpgrade;
    public AudioClip ListRatchetClip;
    public AudioClip perkTrain;
    public AudioClip perkSelect;
    public AudioClip GenericUiClick;
    public AudioClip PotionActivate;
    public AudioClip PotionDecativate;
    public AudioClip swipeClip;
    
    /// <summary>
    /// Cached by Get. Unity's null check also reports a destroyed instance as null, so Get searches
    /// again once the cached one is destroyed.
    /// </summary>
    private static OverworldJukebox singleton; 

    void Start() {
        int volume = SerialisationHelper.GetMusicVolume();
        SetMusicVolume(volume);
        int soundVolume = SerialisationHelper.GetSoundVolume();
        SetSoundVolume(soundVolume);

    }

    public void PlayJump() {
        oneShotSource.PlayOneShot(Jump);
    }
    internal void PlayDoorOpen() {
        oneShotSource.PlayOneShot(DoorOpen);
    }
    internal void PlayDoorClose() {
        oneShotSource.PlayOneShot(DoorClose);
    }
    public static OverworldJukebox Get() {
        if(singleton == null) {
            singleton = (OverworldJukebox) FindObjectOfType(typeof(OverworldJukebox));
        }
        return singleton;
    }
    internal void PlayBuildingRepair() {
        oneShotSource.PlayOneShot(BuildingUpgrade);
    }

    /// <summary>
    /// Assigning the clip and calling Play cuts off any upgrade sound still playing on this source,
    /// unlike PlayOneShot.
    /// </summary>
    internal void PlayWeaponUpgrade() {
        itemUpgradeSource.clip = WeaponUpgrade;
        itemUpgradeSource.Play();
    }
    internal void PlayArmourUpgrade() {
        itemUpgradeSource.clip = ArmourUpgrade;
        itemUpgradeSource.Play();
    }
    internal void PlayStaffUpgrade() {
        itemUpgradeSource.clip = StaffUpgrade;
        itemUpgradeSource.Play();
    }
    internal void PlayUpgradeComplete() {
        // Stops the running upgrade sound before the completion sound, which plays on the same
        // source.
        itemUpgradeSource.Stop();
        itemUpgradeSource.PlayOneShot(UpgradeComplete);
    }
    internal void PlayListRatchet() {
        oneShotSource.PlayOneShot(ListRatchetClip);
    }
    internal void PlayPerkTrain() {
        oneShotSource.PlayOneShot(perkTrain);
    }
    internal void PlayPerkSelect() {
        oneShotSource.PlayOneShot(perkSelect);
    }
    /// <summary>
    /// The shield upgrade reuses the armour upgrade clip.
    /// </summary>
    internal void PlayShieldUpgrade() {
        itemUpgradeSource.clip = ArmourUpgrade;
        itemUpgradeSource.Play();
    }
    internal void PlayGenericUIClick(float volume = 0.8f) {
        oneShotSource.PlayOneShot(GenericUiClick, volume);
    }
    internal void PlayPotionDeactivate() {
        oneShotSource.PlayOneShot(PotionDecativate);
    }
    internal void PlayPotionActivate() {
        oneShotSource.PlayOneShot(PotionActivate);
    }
    internal void Cue() {
        if (!musicSource.isPlaying) {
            // Nothing new starts while a track is playing. Random.Range with ints excludes the
            // upper bound, so the index runs from 0 to Count-1, and the list needs at least one
            // track.
            AudioClip track = musicTracks[Random.Range(0, musicTracks.Count)];
            musicSource.clip = track;
            musicSource.Play(60000);
        }
    }
    internal void PlaySwipe() {
        oneShotSource.PlayOneShot(swipeClip);
    }

    /// <summary>
    /// Volumes are saved as 0 to 100 and scaled to Unity's 0 to 1 range, so 75 becomes 0.75.
    /// Dividing by 100f avoids integer division, which would give 0.
    /// </summary>
    internal void SetSoundVolume(int soundVolume) {
        oneShotSource.volume = soundVolume / 100f;
        itemUpgradeSource.volume = soundVolume / 100f;
    }

    internal void SetMusicVolume(int musicVolume) {
        musicSource.volume = musicVolume / 100f;
    }
}
