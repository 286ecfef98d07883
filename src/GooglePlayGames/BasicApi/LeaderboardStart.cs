namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Leaderboard Start indicates from where to begin when viewing scores/data within the system.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Start from the top scores.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// Start from the player-centered scores/data.
        /// </summary>
        PlayerCentered = 2
    }
}
