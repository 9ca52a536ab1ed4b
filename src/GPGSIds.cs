/// <summary>
/// Holds the identifier string constant for the high-score leaderboard.
/// </summary>
public static class GPGSIds {
    public const string leaderboard_high_score = "LEADERBOARD_HIGH_SCORE_ID";
}
