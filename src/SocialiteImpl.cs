using System.Collections.Generic;

/// <summary>
/// An online achievement service behind Socialite.
/// </summary>
public interface SocialiteImpl {
    void Initialise();

    void DoReportAchievement(string achivementName, int progress);

    Dictionary<string, SoleAchievement> DownloadAchievements();

    void DoTick();

    bool IsReady();
}
