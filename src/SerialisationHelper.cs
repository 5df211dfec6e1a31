/*
 * Maps each saved value to a PlayerPrefs key built from a fixed name, sometimes with a building,
 * objective, perk or rank name appended, and converts between the stored int or string and the
 * game's type. Flags are written as 1 or 0 and read as true only when exactly 1, so an unwritten
 * key reads as false. The potion and achievement lists are single strings that are parsed and
 * rewritten whole on every change. Only the top score goes through the singleton; every other
 * member is static.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The save game, kept in PlayerPrefs: the player record, building levels (0 = unrestored), the
/// end door, the top score, active potions, volumes (0 to 100), credits, the first run, the rank
/// repair, achievement progress, and the objectives, perks and ranks the Database restores.
/// </summary>
public class SerialisationHelper {
    private static string sPlayer = "Player";
    private static string sBuildingPrefix = "Building";
    private static string sDoorOpen = "DoorOpen";
    private static string sTopScore = "TopScore";
    private static string sActivePotions = "ActivePotions";
    private static string sMusicVolume = "MusicVolume";
    private static string sSoundVolume = "SoundVolume";
    private static string sCreditsWatched = "CreditsWatched";
    private static string sVeryFirstRun = "VeryFirstRun";
    private static string sRankFixDone = "RankFixDone";
    private static string sAchievements = "AchievementProgress";
    /// <summary>
    /// Prefixes are joined directly to the name, so rank 3 is stored under "Rank3" and a perk under
    /// "Perk" followed by its name.
    /// </summary>
    private static string sObjectivePrefix = "Objective";
    private static string sPerkPrefix = "Perk";
    private static string sRankPrefix = "Rank";

    private static SerialisationHelper singleton;

    /// <summary>
    /// Creates the instance on the first call and returns that same one afterwards.
    /// </summary>
    public static SerialisationHelper Get() {
        if (singleton == null) {
            singleton = new SerialisationHelper();
        }
        return singleton;
    }

    public int GetTopScore() {
        return PlayerPrefs.GetInt(sTopScore, 0);
    }

    public void SetTopScore(int score) {
        PlayerPrefs.SetInt(sTopScore, score);
    }

    public static void SavePlayer(string serialized) {
        PlayerPrefs.SetString(sPlayer, serialized);
    }

    /// <summary>
    /// The record written by SavePlayer, or null when no hero was saved yet.
    /// </summary>
    public static string GetSavedPlayer() {
        // HasKey is checked first because GetString on a missing key gives an empty string, while
        // PlayerLoader tells a fresh game apart by a null result.
        if (!PlayerPrefs.HasKey(sPlayer)) {
            return null;
        }
        return PlayerPrefs.GetString(sPlayer);
    }

    /// <summary>
    /// A building that was never written reads as level 0, the unrestored state.
    /// </summary>
    public static int GetBuildingLevel(string building) {
        return PlayerPrefs.GetInt(sBuildingPrefix + building, 0);
    }

    public static void SetBuildingLevel(string building, int level) {
        PlayerPrefs.SetInt(sBuildingPrefix + building, level);
    }

    public static bool GetDoorOpen() {
        return PlayerPrefs.GetInt(sDoorOpen, 0) == 1;
    }

    public static void SetDoorOpen(bool open) {
        PlayerPrefs.SetInt(sDoorOpen, open ? 1 : 0);
    }

    /// <summary>
    /// Names of the active potions, stored comma-separated.
    /// </summary>
    public static List<string> GetActivePotions() {
        string stored = PlayerPrefs.GetString(sActivePotions, string.Empty);
        // RemoveEmptyEntries makes an unset or empty value give an empty list rather than one
        // empty name.
        return new List<string>(stored.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
    }

    public static bool IsPotionActive(string potionName) {
        return GetActivePotions().Contains(potionName);
    }

    public static void SetPotionActive(Potion potion, bool active) {
        List<string> potions = GetActivePotions();
        // Removing first keeps a name from being added twice: with "A,B" stored, activating A
        // gives "B,A" and deactivating it gives "B". Deactivating a name that is not there leaves
        // the list unchanged.
        potions.Remove(potion.PotionName);
        if (active) {
            potions.Add(potion.PotionName);
        }
        PlayerPrefs.SetString(sActivePotions, string.Join(",", potions.ToArray()));
    }

    public static int GetMusicVolume() {
        // When never set, music defaults to 80 and sound (below) to 100.
        return PlayerPrefs.GetInt(sMusicVolume, 80);
    }

    public static int GetSoundVolume() {
        return PlayerPrefs.GetInt(sSoundVolume, 100);
    }

    public static bool GetCreditsWatched() {
        return PlayerPrefs.GetInt(sCreditsWatched, 0) == 1;
    }

    /// <summary>
    /// Takes an int, but GetCreditsWatched treats only 1 as watched, so any other value stored here
    /// reads as not watched.
    /// </summary>
    public static void SetCreditsWatched(int watched) {
        PlayerPrefs.SetInt(sCreditsWatched, watched);
    }

    /// <summary>
    /// Marks that a first-rank (tutorial) run has been started.
    /// </summary>
    public static void SetVeryFirstRun() {
        PlayerPrefs.SetInt(sVeryFirstRun, 1);
    }

    /// <summary>
    /// True only the first time it is asked, so ranks are repaired once per save.
    /// </summary>
    public static bool DoRankFix() {
        // The flag is written before true is returned, so a second call in the same session
        // already returns false.
        if (PlayerPrefs.GetInt(sRankFixDone, 0) == 1) {
            return false;
        }
        PlayerPrefs.SetInt(sRankFixDone, 1);
        return true;
    }

    /// <summary>
    /// Progress (0 to 100) by achievement name, stored as "name=progress;" pairs.
    /// </summary>
    public static Dictionary<string, int> GetAcheivementProgresses() {
        var progresses = new Dictionary<string, int>();
        string stored = PlayerPrefs.GetString(sAchievements, string.Empty);
        foreach (string pair in stored.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)) {
            // Each pair is split at "=", so "Excalibur=100;Spot of DIY=50;" gives Excalibur 100
            // and Spot of DIY 50. A later repeat of a name overwrites the earlier one.
            string[] kvp = pair.Split('=');
            progresses[kvp[0]] = Convert.ToInt32(kvp[1]);
        }
        return progresses;
    }

    public static int GetAcheivementProgress(string name) {
        Dictionary<string, int> progresses = GetAcheivementProgresses();
        return progresses.ContainsKey(name) ? progresses[name] : 0;
    }

    public static void SetAchievementProgress(string name, int progress) {
        Dictionary<string, int> progresses = GetAcheivementProgresses();
        // The whole string is rebuilt from the dictionary after this one entry is set, so every
        // other achievement keeps its stored progress.
        progresses[name] = progress;
        var stored = new System.Text.StringBuilder();
        foreach (KeyValuePair<string, int> kvp in progresses) {
            stored.Append(kvp.Key + "=" + kvp.Value + ";");
        }
        PlayerPrefs.SetString(sAchievements, stored.ToString());
    }

    public static bool IsObjectiveComplete(string objectiveName) {
        return PlayerPrefs.GetInt(sObjectivePrefix + objectiveName, 0) == 1;
    }

    public static void SetObjectiveComplete(string objectiveName) {
        PlayerPrefs.SetInt(sObjectivePrefix + objectiveName, 1);
    }

    public static bool IsPerkOwned(string perkName) {
        return PlayerPrefs.GetInt(sPerkPrefix + perkName, 0) == 1;
    }

    public static void SetPerkOwned(string perkName) {
        PlayerPrefs.SetInt(sPerkPrefix + perkName, 1);
    }

    public static bool IsRankComplete(int rankIndex) {
        return PlayerPrefs.GetInt(sRankPrefix + rankIndex, 0) == 1;
    }

    public static void SetRankComplete(int rankIndex) {
        PlayerPrefs.SetInt(sRankPrefix + rankIndex, 1);
    }
}
