/*
 * Downloads word data from a server as a string and turns a response string into
 * WordAndDefinitionModel entries; both members receive the analytics service.
 */
using System.Collections.Generic;
using dicoCouture.Models;

namespace dicoCouture.Interfaces
{
    public interface IDataServerAPI
    {
        string ConnectAndDownloadDataFromServer(IFirebaseAnalyticsService firebaseService);

        List<WordAndDefinitionModel> DeserializeJsonObject(string response, IFirebaseAnalyticsService firebaseService);
    }
}
