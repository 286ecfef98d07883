namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Score collection identifies a leaderboard as either a social only or public leaderboard.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// The leaderboard filters scores/data by friends.
        /// </summary>
        Social = 2,

        /// <summary>
        /// The leaderboard presents all scores/data.
        /// </summary>
        Public = 1,
    };
}
