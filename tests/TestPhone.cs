using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using dicoCouture;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace dicoCouture.Tests
{
    /// <summary>
    /// Boots the app through the stand-in phone's own start, against the stand-in Firebase server
    /// on a free loopback port, and drives its pages as a user does.
    /// </summary>
    static class TestPhone
    {
        public static readonly FirebaseServer.FirebaseServer Server = new FirebaseServer.FirebaseServer(FreePort());

        /// <summary>
        /// What the phone wrote on its standard output since the last start.
        /// </summary>
        public static StringWriter Output { get; private set; }

        public static string NewDb() => Path.Combine(Path.GetTempPath(), "dicoCouture-" + Guid.NewGuid() + ".sqlite");

        public static Phone.Phone Start(string dbPath = null, bool serverUp = true, string input = "")
        {
            Environment.SetEnvironmentVariable(Phone.Phone.FirebaseUrlSetting, serverUp ? Server.Url : "http://127.0.0.1:" + FreePort() + "/");
            // SearchPage._firstLaunch is static for the process: each start is a new launch.
            typeof(SearchPage).GetField("_firstLaunch", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
            Console.SetOut(Output = new StringWriter());
            var phone = Phone.Phone.Start(dbPath ?? NewDb());
            phone.Input = new StringReader(input);
            Settle(phone);
            return phone;
        }

        public static void Settle(Phone.Phone phone) => Assert.True(phone.RunUntil(() => phone.Idle, TimeSpan.FromSeconds(10)));

        public static Page CurrentPage => Shell.Current.CurrentPage;

        public static T Find<T>(string name) where T : Element => CurrentPage.FindByName<T>(name);

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
