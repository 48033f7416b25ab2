// Stand-in for the FirebaseDatabase.net client (not served here), with only what the app calls:
// a child node of the database and a POST to it through the Realtime Database REST API.
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Firebase.Database.Query;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public class FirebaseClient
    {
        public FirebaseClient(string baseUrl)
        {
            BaseUrl = baseUrl;
        }

        internal string BaseUrl { get; }

        public ChildQuery Child(string resourceName)
        {
            return new ChildQuery(BaseUrl + resourceName);
        }
    }
}

namespace Firebase.Database.Query
{
    public class ChildQuery
    {
        internal ChildQuery(string url)
        {
            Url = url;
        }

        internal string Url { get; }
    }

    public static class QueryExtensions
    {
        static readonly HttpClient Http = new HttpClient();

        /// <summary>
        /// Stores the object as JSON under a new key of the node and returns that key; an HTTP
        /// error throws.
        /// </summary>
        public static async Task<string> PostAsync(this ChildQuery query, object obj)
        {
            var content = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");
            using (var response = await Http.PostAsync(query.Url + ".json", content).ConfigureAwait(false))
            {
                response.EnsureSuccessStatusCode();
                var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                return (string)JObject.Parse(body)["name"];
            }
        }
    }
}
