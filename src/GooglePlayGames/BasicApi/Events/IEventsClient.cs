namespace GooglePlayGames.BasicApi.Events
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Events are stat like objects that allow the aggregation of non-trivial data sets over the course of a user's gaming experience.
    /// Events may not show up immediately in out of game channels (web) for several minutes due to flush policies.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Requests the latest snapshot of all of the events defined in the developer console.
        /// </summary>
        /// <param name="source">whether or not to bypass the cache when loading events</param>
        /// <param name="callback">the callback to invoke when loading events is complete (success or failure)</param>
        void FetchAllEvents(DataSource source, System.Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Load events by GPGS identifier.
        /// </summary>
        /// <param name="source">whether or not to bypass the cache when loading events</param>
        /// <param name="eventId">event id</param>
        /// <param name="callback">the callback to invoke when load is complete (success or failure</param>
        void FetchEvent(DataSource source, string eventId, System.Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments an event.   The event must exist in the GPGS developer console.
        /// </summary>
        /// <param name="eventId">event id</param>
        /// <param name="stepsToIncrement">number of steps to increment (must be non-negative)</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
