// Stand-in for the Firebase Realtime Database REST API: GET /path.json answers the node at that
// path, POST /path.json stores the posted JSON under a new key. The tree starts from
// database.json beside the program and is held in memory.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace FirebaseServer
{
    public class FirebaseServer
    {
        readonly HttpListener _listener = new HttpListener();
        readonly JObject _root = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "database.json")));
        int _keys;

        public FirebaseServer(int port)
        {
            Url = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            _listener.BeginGetContext(Answer, null);
        }

        public string Url { get; }

        public void Stop() => _listener.Close();

        void Answer(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(result);
                _listener.BeginGetContext(Answer, null);
            }
            catch (Exception)
            {
                return;
            }

            var path = context.Request.Url.AbsolutePath;
            string answer;
            lock (_root)
            {
                var names = path.Replace(".json", "").Split('/', StringSplitOptions.RemoveEmptyEntries);
                if (!path.EndsWith(".json"))
                {
                    context.Response.StatusCode = 404;
                    answer = "{\"error\": \"404 Not Found\"}";
                }
                else if (context.Request.HttpMethod == "POST")
                {
                    var value = JToken.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
                    // Keys here are a six-digit counter from -key000001 onward, unlike Firebase
                    // push IDs, which are built from the time and random characters.
                    var key = "-key" + (++_keys).ToString("D6");
                    var node = names.Aggregate(_root, (parent, name) => parent[name] as JObject ?? (JObject)(parent[name] = new JObject()));
                    node[key] = value;
                    Console.WriteLine("[firebase] POST " + path + " " + key + " " + value.ToString(Newtonsoft.Json.Formatting.None));
                    answer = new JObject { ["name"] = key }.ToString();
                }
                else
                {
                    // Every method other than POST is answered as a GET here, whereas Firebase
                    // also writes on PUT and PATCH and removes the node on DELETE.
                    JToken node = _root;
                    foreach (var name in names)
                    {
                        node = (node as JObject)?[name];
                    }
                    answer = node?.ToString() ?? "null";
                }
            }

            var bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
