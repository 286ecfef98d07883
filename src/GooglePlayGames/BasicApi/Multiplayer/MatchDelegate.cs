namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// Match delegate for Real-time and Turn-based matches.  Allows callers to indicate if the player
    /// should immediately be launched into the Match process or not.
    /// </summary>
    /// <param name="match">Match.</param>
    /// <param name="shouldAutoLaunch">If set to <c>true</c> should auto launch.</param>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
