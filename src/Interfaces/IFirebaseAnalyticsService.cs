using System.Collections.Generic;

namespace dicoCouture.Interfaces
{
    /// <summary>
    /// Analytics logging. The overloads differ only in how event parameters are passed.
    /// </summary>
    public interface IFirebaseAnalyticsService
    {
        /// <summary>
        /// Logs the event.
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        void LogEvent(string eventId);

        /// <summary>
        /// Logs the event.
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        void LogEvent(string eventId, string paramNameAndValue);

        /// <summary>
        /// Logs the event.
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        void LogEvent(string eventId, string paramName, string value);


        /// <summary>
        /// Logs the event.
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        void LogEvent(string eventId, IDictionary<string, string> parameters);


        /// <summary>
        /// Sets the user identifier.
        /// </summary>
        /// <param name="userId">User identifier.</param>
        void SetUserId(string userId);
    }
}
