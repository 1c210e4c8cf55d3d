/// <summary>
/// Holds string constants for one high-score leaderboard and five achievements; since they are
/// const, their values are compiled into each place that uses them.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_highscore = "LEADERBOARD_HIGHSCORE_ID";
    public const string achievement_reach_10 = "ACHIEVEMENT_REACH_10_ID";
    public const string achievement_reach_25 = "ACHIEVEMENT_REACH_25_ID";
    public const string achievement_reach_5 = "ACHIEVEMENT_REACH_5_ID";
    public const string achievement_reach_15 = "ACHIEVEMENT_REACH_15_ID";
    public const string achievement_reach_50 = "ACHIEVEMENT_REACH_50_ID";
}
