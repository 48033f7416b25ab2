using System;
using System.Collections.Generic;
using System.Net.Http;
using dicoCouture.Interfaces;
using dicoCouture.Models;
using Newtonsoft.Json;

namespace dicoCouture.Concretes
{
    /// <summary>
    /// Downloads the word entries from the node "Words" of the Firebase Realtime Database.
    /// </summary>
    public class DataServerAPI : IDataServerAPI
    {
        /// <summary>
        /// Returns the node as JSON text, or an empty string when the download fails.
        /// </summary>
        public string ConnectAndDownloadDataFromServer(IFirebaseAnalyticsService firebaseService)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    return client.GetStringAsync(Constants.FirebaseDdb + "Words.json").GetAwaiter().GetResult();
                }
            }
            catch (Exception ex)
            {
                firebaseService?.LogEvent("Error_DownloadingWords", ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns an empty list when the text holds no entries or cannot be read.
        /// </summary>
        public List<WordAndDefinitionModel> DeserializeJsonObject(string response, IFirebaseAnalyticsService firebaseService)
        {
            try
            {
                return JsonConvert.DeserializeObject<List<WordAndDefinitionModel>>(response) ?? new List<WordAndDefinitionModel>();
            }
            catch (Exception ex)
            {
                firebaseService?.LogEvent("Error_ReadingWords", ex.Message);
                return new List<WordAndDefinitionModel>();
            }
        }
    }
}
