namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Event visibility describes the in-game visibility of an event.  An event not visible will be hidden from the player in game.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// The event is hidden.  This is the equivalent of a public event in its opposite state.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// The event is visible.  This is the equivalent of a public event in its default state.
        /// </summary>
        Revealed = 2
    }
}
