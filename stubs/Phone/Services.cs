// Stand-ins for the platform services that the phone's head project registers: the native
// features of Android, and Firebase Analytics, which writes each event on standard output.
using System;
using System.Collections.Generic;
using System.Linq;
using dicoCouture;
using dicoCouture.Interfaces;

namespace Phone
{
    class NativeFeatures : INativeFeatures
    {
        readonly Phone _phone;

        public NativeFeatures(Phone phone)
        {
            _phone = phone;
        }

        public void closeApplication()
        {
            Console.WriteLine("[phone] the app is closed");
            _phone.Closed = true;
        }

        public string GetStoreLink() => "https://play.google.com/store/apps/details?id=" + Constants.AppId;

        public string GetAppReviewLink() => "market://details?id=" + Constants.AppId;

        public string GetDeveloperPageLink() => Constants.AndroidDeveloperPage;
    }

    class AnalyticsService : IFirebaseAnalyticsService
    {
        public void LogEvent(string eventId) => Console.WriteLine("[analytics] " + eventId);

        public void LogEvent(string eventId, string paramNameAndValue) => Console.WriteLine("[analytics] " + eventId + " " + paramNameAndValue);

        public void LogEvent(string eventId, string paramName, string value) => LogEvent(eventId, paramName + "=" + value);

        public void LogEvent(string eventId, IDictionary<string, string> parameters) => LogEvent(eventId, string.Join(" ", parameters.Select(p => p.Key + "=" + p.Value)));

        public void SetUserId(string userId) => Console.WriteLine("[analytics] user " + userId);
    }
}
