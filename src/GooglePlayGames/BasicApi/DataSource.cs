namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Data source indicates whether a call should enforce HTTP cacheable semantics or not.   This can be used
    /// to indicate whether expensive calls (e.g. over the network) should not be made, particularly if
    /// cheaper results from a local device cache can be used.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Enforces HTTP cacheable semantics, and will result in a cache hit if the data exists on the device
        /// and has not yet expired.  The data may be stale if its time to live is not yet expired, but has
        /// been updated on the server.
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Ignores HTTP cacheable semantics and always results in a refresh.  In the case of a cache hit,
        /// the old data is overwritten with the new data as a part of the client call.   This can be used to
        /// compare cost and freshness between local and network data.
        /// </summary>
        ReadNetworkOnly
    }
}
