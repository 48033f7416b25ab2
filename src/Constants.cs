/*
 * Gathers app-wide settings in public static fields: the SQLite file name, a rating-prompt
 * threshold, a Firebase database address, the app ID and store developer pages.
 */
namespace dicoCouture
{
    public static class Constants
    {
        /// <summary>
        /// None of these fields is const or readonly, so any code can reassign them at runtime.
        /// </summary>
        public static string DbName = "dc_db.sqlite";
        public static int DayOfUsageBeforeASkingForRating = 3;


        public static string FirebaseDdb = "https://your-firebase-project-id.firebaseio.com/";


        // Application ID
        public static string AppId = "com.example.dicocouture";
        public static string AndroidDeveloperPage = "https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID";
        public static string AppleDeveloperPage = "https://apps.apple.com/us/developer/jane-doe/idYOUR_DEVELOPER_ID";
    }
}
