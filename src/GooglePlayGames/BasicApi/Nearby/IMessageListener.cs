namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// The interface that is used to respond to incoming messages in Nearby.
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>
        /// Invoked when a message is received in Nearby.
        /// </summary>
        /// <param name="remoteEndpointId">The sendeing endpoint identifier.</param>
        /// <param name="data">The received data.</param>
        /// <param name="isReliableMessage">If set to <c>true</c>, the message was sent via a
        /// reliable channel.</param>
        void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);

        /// <summary>
        /// Invoked when a remote endpoint is disconnected.
        /// </summary>
        /// <param name="remoteEndpointId">The identifier of the endpoint that was disconnected.</param>
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }
}
