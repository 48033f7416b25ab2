/*
 * Posts user feedback to the Firebase Realtime Database at Constants.FirebaseDdb, with suggestions
 * under the Suggestions node and rating messages under Ratings. Each call builds a new client.
 * PostAsync adds a child under a generated key, so repeated sends accumulate instead of
 * overwriting, and failures reach the awaiting caller.
 */
using System.Threading.Tasks;
using Firebase.Database;
using Firebase.Database.Query;
using dicoCouture.Models;

namespace dicoCouture.Concretes
{
    public class FirebaseDdbUpdate : Interfaces.IFirebaseDdbUpdate
    {
        public async Task SendSuggestion(string suggestion)
        {
            var firebase = new FirebaseClient(Constants.FirebaseDdb);
            
            var item = new UserSuggestion
            {
                Suggestion = suggestion
            };

            await firebase
                .Child("Suggestions")
                .PostAsync(item);
        }

        public async Task SendRating(string message)
        {
            var firebase = new FirebaseClient(Constants.FirebaseDdb);

            var item = new Rating
            {
                Message = message
            };

            await firebase
                .Child("Ratings")
                .PostAsync(item);
        }
    }
}
