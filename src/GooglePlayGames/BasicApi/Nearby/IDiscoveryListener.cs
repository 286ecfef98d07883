namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// The interface used to respond to the discovery process in Google Play Games' version of
    /// the Nearby API.
    /// </summary>
    public interface IDiscoveryListener
    {
        /// <summary>
        /// Invoed when an an endpoint has been found.
        /// </summary>
        /// <param name="discoveredEndpoint">The endpoint that was found.</param>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        /// <summary>
        /// Invoked when an endpoint disconnected or stopped discovering.
        /// </summary>
        /// <param name="lostEndpointId">The endpoint lost.</param>
        void OnEndpointLost(string lostEndpointId);
    }
}
