namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Time span for leaderboards.  Score pagination for any given leaderboard is limited to a time
    /// period.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Scores constrained by a day.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// Scores constrained by a week.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// Scores are all-time.  No constraints on scores gathered for the leaderboard.
        /// </summary>
        AllTime = 3
    }
}
