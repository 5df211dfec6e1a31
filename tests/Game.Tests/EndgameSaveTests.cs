/*
 * Tests the end door, the credits, saves kept across host restarts and achievement sync with
 * SocialiteSteam. It derives from GameScene instead of HostScene and keeps its own screen writer
 * and session, so Start can drop the engine, reread PlayerPrefs from the save folder and open a
 * new HostSession, which is how a restart is simulated. Play runs commands on the current session
 * and returns only what they printed. The constructor clears the service's achievements so each
 * test starts with none there.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The end door and the credits, the hero's save across restarts of the host, and achievements
/// synced with the Steam stand-in.
/// </summary>
public class EndgameSaveTests : GameScene
{
    /// <summary>
    /// Shared by every session, and cleared by each Play.
    /// </summary>
    readonly StringWriter screen = new StringWriter();
    /// <summary>
    /// Replaced on each Start, so commands after a restart go to the new session.
    /// </summary>
    HostSession session;

    public EndgameSaveTests()
    {
        // Service-side achievements would otherwise carry over between tests.
        SocialiteSteam.ResetAchievements();
    }

    /// <summary>
    /// Starts the host on the save folder as it is, as quitting and starting it again does.
    /// </summary>
    string Start(string scene, params string[] commands)
    {
        // Resetting the engine and reloading PlayerPrefs before the new session means only what
        // was written to the save folder survives the restart.
        Engine.Reset();
        PlayerPrefs.Reload();
        session = new HostSession(screen, scene);
        return Play(commands);
    }

    string Play(params string[] commands)
    {
        // Clearing first makes the returned text only this call's output.
        screen.GetStringBuilder().Clear();
        foreach (string command in commands) {
            session.Run(command);
        }
        return screen.ToString();
    }

    [Fact]
    public void EndDoorAtTenMillionOpensOnceAndItsCreditsReturnToTheHub()
    {
        // Exactly 10,000,000 is the lowest score that opens the door; the next test uses one less.
        SerialisationHelper.Get().SetTopScore(10000000);
        // 3725 seconds is 1 hour, 2 minutes and 5 seconds, which the credits print as "01:02:05".
        PlayerPrefs.SetInt("LifetimeTimeSpent", 3725);
        PlayerPrefs.SetInt("LifetimeMobsKilled", 42);

        // On reaching the hub, the open door appears, its sound plays, the open state is saved and
        // Freedom is unlocked.
        string hub = Start("NewOverworld", "wait 1", "show");
        Assert.Contains("EndDoor [DoorOpen]", hub);
        Assert.Contains("played: DoorOpen", hub);
        Assert.True(SerialisationHelper.GetDoorOpen());
        Assert.True(SocialiteSteam.isAchievementDone("Freedom"));

        // Tapped right after the credits start, ReturnTap does not exist yet, so the host reports
        // nothing to touch.
        string credits = Play("tap DoorOpen", "wait 3", "show", "tap ReturnTap");
        Assert.Contains("scene EndgameScene", credits);
        Assert.Contains("played: WinTheme", credits);
        Assert.Contains("nothing named ReturnTap to touch", credits);

        // After 120 seconds of credits ReturnTap is there, and tapping it goes back to the hub.
        credits = Play("wait 120", "show", "tap ReturnTap", "wait 2", "show");
        Assert.Contains("Header3: \"Time In Dungeon\"", credits);
        Assert.Contains("Value3: \"01:02:05\"", credits);
        Assert.Contains("Value4: \"42\"", credits);
        Assert.Contains("Value26: \"you want\\nTap to Return\"", credits);
        Assert.Contains("played: Scratch, EndgameTheme, Hit", credits);
        Assert.True(SerialisationHelper.GetCreditsWatched());
        // Cutting from the last scene header checks only the hub that the credits returned to.
        string back = credits.Substring(credits.LastIndexOf("scene "));
        Assert.StartsWith("scene NewOverworld", back);
        Assert.Contains("EndDoor [DoorOpen]", back);
        // The door is already open, so its opening sound does not play again.
        Assert.DoesNotContain("played: DoorOpen", back);
    }

    [Fact]
    public void DoorStaysShutBelowTenMillion()
    {
        // One below the threshold.
        SerialisationHelper.Get().SetTopScore(9999999);

        string hub = Start("NewOverworld", "wait 1", "tap DoorOpen", "show");

        Assert.Contains("nothing named DoorOpen to touch", hub);
        Assert.DoesNotContain("EndDoor", hub);
        Assert.False(SerialisationHelper.GetDoorOpen());
        Assert.Equal(0, SerialisationHelper.GetAcheivementProgress("Freedom"));
    }

    [Fact]
    public void CreditsWatchedBeforeCanBeLeftAtOnce()
    {
        // With credits already watched, ReturnTap can be tapped after one second instead of
        // waiting out the credits.
        SerialisationHelper.SetCreditsWatched(1);

        Assert.Contains("scene NewOverworld", Start("EndgameScene", "wait 1", "tap ReturnTap", "wait 2", "show"));
    }

    [Fact]
    public void ChangesMadeInARunAreThereAfterARestartAndAFreshFolderStartsAFreshHero()
    {
        // The first start creates the hero, whose gold and wood are saved explicitly.
        Start("NewOverworld");
        Player hero = Player.Get();
        hero.Gold = 300;
        hero.CurrentWood = 150;
        hero.Save();
        PlayerPrefs.SetInt("MusicVolume", 30);

        // A second start restores the Blacksmith; the asserted 100 gold and 50 wood mean the
        // restore took 200 and 100.
        Start("NewOverworld", "tap Blacksmith", "wait 3", "tap Restore", "wait 4");
        // A third start shows whether the restore and its cost were saved.
        string hub = Start("NewOverworld", "show");

        Assert.Contains("BlacksmithBuilding [Blacksmith]", hub);
        Assert.Contains("Music sound volume 0.30", hub);
        Assert.Equal(100, Player.Get().Gold);
        Assert.Equal(50, Player.Get().CurrentWood);

        string fresh = Path.Combine(SaveFolder, "fresh");
        // Pointing the variable at an empty subfolder makes Start's reload find no save.
        System.Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", fresh);
        hub = Start("NewOverworld", "show");
        Assert.DoesNotContain("BlacksmithBuilding", hub);
        Assert.Equal(0, Player.Get().Gold);
    }

    [Fact]
    public void SocialiteReconcilesBothWaysWithTheService()
    {
        // The service has Excalibur and only the local save has Spot of DIY, so a start must copy
        // each one to the other side.
        SocialiteSteam.SetAchievement("Excalibur");
        SerialisationHelper.SetAchievementProgress("Spot of DIY", 100);

        string hub = Start("NewOverworld", "wait 1", "show");

        Assert.Contains("Server setting beats client for Excalibur", hub);
        Assert.Equal(100, SerialisationHelper.GetAcheivementProgress("Excalibur"));
        Assert.True(SocialiteSteam.isAchievementDone("Spot of DIY"));
        // Big Hitter is on neither side, so it stays undone.
        Assert.False(SocialiteSteam.isAchievementDone("Big Hitter"));
    }

    [Fact]
    public void ReportsGoOnlyAboveTheSavedProgressAndGetASecondChanceBeforeTheConnection()
    {
        Start("NewOverworld");
        Socialite socialite = Find<Socialite>();

        // Reported before the service connection is up, the achievement does not reach the service
        // at once.
        socialite.ReportAchievement("Big Hitter", 100);
        Assert.False(SocialiteSteam.isAchievementDone("Big Hitter"));
        // A second later the second-chance report sends it and saves progress 100.
        Assert.Contains("Second Chance Report", Play("wait 1", "show"));
        Assert.True(SocialiteSteam.isAchievementDone("Big Hitter"));
        Assert.Equal(100, SerialisationHelper.GetAcheivementProgress("Big Hitter"));

        // With the service cleared but Big Hitter's saved progress still 100, a repeat report at
        // 100 is not above it and is not sent, while Excalibur, never saved, goes through.
        SocialiteSteam.ResetAchievements();
        socialite.ReportAchievement("Big Hitter", 100);
        socialite.ReportAchievement("Excalibur", 100);
        Assert.False(SocialiteSteam.isAchievementDone("Big Hitter"));
        Assert.True(SocialiteSteam.isAchievementDone("Excalibur"));
    }
}
