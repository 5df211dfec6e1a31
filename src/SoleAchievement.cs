/// <summary>
/// Plain data holders. SoleAchievement holds one achievement's id, name, description and percent
/// progress, which Socialite compares with saved progress. SocialiteGC is a Socialite with nothing
/// added, and Result pairs a success flag with a message.
/// </summary>
public class SoleAchievement
{
    public int AchievementID;
    public string AcheivementName;
    public string AchievementDescription;
    public int PercentProgress;
}

public class SocialiteGC : Socialite
{

}



public class Result
{
    public bool Success;
    public string Message;

    public Result(bool success, string message)
    {
        Success = success;
        Message = message;
    }
}
