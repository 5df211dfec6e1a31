/*
 * Reports and reads achievements through the native SteamWrapper library by P/Invoke. Initialise
 * must be called first: it records whether InitSteam succeeded in steamLoaded, and reporting,
 * ticking and readiness checks do nothing or return false until it did. DownloadAchievements
 * returns a fixed table of fourteen achievements with progress filled in from the native side, and
 * the quit and reset calls go straight to the library.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

public class SocialiteSteam : SocialiteImpl
{
    /// <summary>
    /// Only Initialise sets this; it stays false if InitSteam failed or was never called.
    /// </summary>
    private bool	steamLoaded;


    /// <summary>
    /// MarshalAs I1 reads each native bool as one byte rather than the default four-byte form, and
    /// CharSet Ansi passes names as narrow strings; entries without a CallingConvention use the
    /// platform default.
    /// </summary>
    [DllImport("SteamWrapper", CharSet = CharSet.Ansi)]
    [return: MarshalAs(UnmanagedType.I1)]
    public static extern bool InitSteam();

    [DllImport("SteamWrapper", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I1)]
    public static extern bool isAchievementDone(string name);

    [DllImport("SteamWrapper", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I1)]
    public static extern bool AchievementsReady();

    [DllImport("SteamWrapper", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I1)]
    public static extern bool ResetAchievements();

    [DllImport("SteamWrapper", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I1)]
    public static extern bool SetAchievement(string name);
        
    [DllImport("SteamWrapper", CharSet = CharSet.Ansi)]
    [return: MarshalAs(UnmanagedType.I1)]
    public static extern bool Tick();

    [DllImport("SteamWrapper", CharSet = CharSet.Ansi)]
    public static extern IntPtr GetLastError();

    [DllImport("SteamWrapper", CharSet = CharSet.Ansi)]
    public static extern void ShutdownSteam();



    public void Initialise()
    {
        steamLoaded = InitSteam();
    }

    public void DoReportAchievement(string achivementName, int progress)
    {
        // AchievementsReady is asked again on each call, so a report made before it turns true is
        // not sent and not retried.
        if (steamLoaded && AchievementsReady())
            SetAchievement(achivementName);
    }

    public Dictionary<string, SoleAchievement> DownloadAchievements()
    {
        // The warning is only logged; the method carries on and queries the native side
        // regardless.
        if( !steamLoaded||!AchievementsReady())
            UnityEngine.Debug.LogWarning("Connection ready but cannot access achievements. You shouldn't be here");

        // Keys equal the names, and each key is the string handed to isAchievementDone, so a key
        // must match the name the native side knows.
        Dictionary<string, SoleAchievement> currentAchievements = new Dictionary<string, SoleAchievement>()
        {
            {"The Jose",            new SoleAchievement(){ AchievementID = 1, AcheivementName = "The Jose",            AchievementDescription = string.Empty} },
            {"Advanced Runner",     new SoleAchievement(){ AchievementID = 2, AcheivementName = "Advanced Runner",     AchievementDescription = string.Empty} },
            {"Fus Do Rah",          new SoleAchievement(){ AchievementID = 3, AcheivementName = "Fus Do Rah",          AchievementDescription = string.Empty} },
            {"Who's OP now?",       new SoleAchievement(){ AchievementID = 4, AcheivementName = "Who's OP now?",       AchievementDescription = string.Empty} },
            {"Excalibur",           new SoleAchievement(){ AchievementID = 5, AcheivementName = "Excalibur",           AchievementDescription = string.Empty} },
            {"Shining Armor",       new SoleAchievement(){ AchievementID = 6, AcheivementName = "Shining Armor",       AchievementDescription = string.Empty} },
            {"Shall Not Pass",      new SoleAchievement(){ AchievementID = 7, AcheivementName = "Shall Not Pass",      AchievementDescription = string.Empty} },
            {"Vibranium",           new SoleAchievement(){ AchievementID = 8, AcheivementName = "Vibranium",           AchievementDescription = string.Empty} },
            {"Spot of DIY",         new SoleAchievement(){ AchievementID = 9, AcheivementName = "Spot of DIY",         AchievementDescription = string.Empty} },
            {"Home Improved",       new SoleAchievement(){ AchievementID = 10, AcheivementName = "Home Improved",      AchievementDescription = string.Empty} },
            {"Totally meant that",  new SoleAchievement(){ AchievementID = 11, AcheivementName = "Totally meant that", AchievementDescription = string.Empty} },
            {"Drinking Problem",    new SoleAchievement(){ AchievementID = 12, AcheivementName = "Drinking Problem",   AchievementDescription = string.Empty} },
            {"Big Hitter",          new SoleAchievement(){ AchievementID = 13, AcheivementName = "Big Hitter",         AchievementDescription = string.Empty} },
            {"Freedom",             new SoleAchievement(){ AchievementID = 14, AcheivementName = "Freedom",            AchievementDescription = string.Empty} },
        };
        
        
        // Progress is all or nothing: 100 if done, else 0.
        foreach (KeyValuePair<string, SoleAchievement> pair in currentAchievements)
            pair.Value.PercentProgress = isAchievementDone(pair.Key)?(100):(0);

        return currentAchievements;
    }

    
    public void DoTick()
    {
        // Does nothing unless InitSteam succeeded; the return value of Tick is ignored.
        if (steamLoaded)
            Tick();
    }

    /// <summary>
    /// Asks AchievementsReady afresh on each call rather than caching the answer.
    /// </summary>
    public bool IsReady()
    { return steamLoaded && AchievementsReady(); }

    /// <summary>
    /// This is no scene component, so Socialite hands its quit on to here.
    /// </summary>
    internal void OnApplicationQuit()
    {
        // Runs whether or not InitSteam succeeded.
        ShutdownSteam();
    }

    public void ResetCheevos()
    {
        // Not gated on steamLoaded, unlike reporting, and the result is dropped.
        ResetAchievements();
    }
}
