using System;
using System.Collections.Generic;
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
            Environment.SetEnvironmentVariable(Phone.Phone.FirebaseUrlSetting, serverUp ? Server.Url : NoServerUrl());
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

        public static Button Button(string text) => Descendants<Button>(CurrentPage).First(b => b.Text == text);

        public static Label Label(string text) => Descendants<Label>(CurrentPage).First(l => l.Text == text);

        public static IEnumerable<T> Descendants<T>(Element element) =>
            ((IElementController)element).LogicalChildren.SelectMany(child => new[] { child }.OfType<T>().Concat(Descendants<T>(child)));

        /// <summary>
        /// Types the text one character at a time, each change paced past SearchPage's 15 ms gate.
        /// </summary>
        public static void Type(Phone.Phone phone, InputView input, string text)
        {
            for (var i = 1; i <= text.Length; i++)
            {
                input.Text = text.Substring(0, i);
                Settle(phone);
            }
        }

        public static void Click(Phone.Phone phone, Button button)
        {
            ((IButtonController)button).SendClicked();
            Settle(phone);
        }

        public static void Tap(Phone.Phone phone, View view)
        {
            ((TapGestureRecognizer)view.GestureRecognizers[0]).SendTapped(view);
            Settle(phone);
        }

        /// <summary>
        /// Selects the flyout item of the route, as a tap in the flyout does.
        /// </summary>
        public static void Open(Phone.Phone phone, string route)
        {
            ((IShellController)Shell.Current).OnFlyoutItemSelected(Shell.Current.Items.SelectMany(i => i.Items).SelectMany(s => s.Items).First(c => c.Route == route));
            Settle(phone);
        }

        /// <summary>
        /// The rows of a result or favourites list, as language and word.
        /// </summary>
        public static string[] Rows(string listName) =>
            Find<StackLayout>(listName).Children.Select(row => string.Join(" ", Descendants<Label>(row).Take(2).Select(l => l.Text))).ToArray();

        public static string NoServerUrl() => "http://127.0.0.1:" + FreePort() + "/";

        /// <summary>
        /// A node of the stand-in server, as JSON.
        /// </summary>
        public static string Served(string node) => new System.Net.Http.HttpClient().GetStringAsync(Server.Url + node + ".json").Result;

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
