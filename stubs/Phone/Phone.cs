// Stand-in for the phone and its head project (Android): it does the head's part of the start
// (platform, platform services, database path, App) and shows the app's dialogs on standard
// output, taking each answer as a typed line from its input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using dicoCouture;
using dicoCouture.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public class Phone
    {
        /// <summary>
        /// The setting that points the app at the Firebase Realtime Database.
        /// </summary>
        public const string FirebaseUrlSetting = "DICOCOUTURE_FIREBASE_URL";

        static Phone s_current;

        readonly MainLoop _loop = new MainLoop();

        public App App { get; private set; }

        /// <summary>
        /// Where the user's answers to dialogs are read from.
        /// </summary>
        public TextReader Input { get; set; } = Console.In;

        public bool Closed { get; internal set; }

        public bool Idle => _loop.Idle;

        /// <summary>
        /// Starts the app as the head project does, on the calling thread, which becomes the
        /// phone's main thread.
        /// </summary>
        public static Phone Start(string dbPath)
        {
            var phone = new Phone();
            SynchronizationContext.SetSynchronizationContext(phone._loop);
            var platform = new PlatformServices(phone._loop);
            Device.PlatformServices = platform;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(platform);
            DependencyService.RegisterSingleton<INativeFeatures>(new NativeFeatures(phone));
            DependencyService.RegisterSingleton<IFirebaseAnalyticsService>(new AnalyticsService());
            if (s_current == null)
            {
                MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Phone), Page.AlertSignalName, (page, args) => s_current.Show(args));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(typeof(Phone), Page.ActionSheetSignalName, (page, args) => s_current.Show(args));
                MessagingCenter.Subscribe<Page, PromptArguments>(typeof(Phone), Page.PromptSignalName, (page, args) => s_current.Show(args));
            }
            s_current = phone;

            var firebaseUrl = Environment.GetEnvironmentVariable(FirebaseUrlSetting);
            if (!string.IsNullOrEmpty(firebaseUrl))
            {
                Constants.FirebaseDdb = firebaseUrl;
            }

            // The Shell's first page appears inside App's constructor: it is shown with the Shell,
            // and each page after it as it appears.
            phone.App = new App(dbPath);
            phone.App.PageAppearing += (sender, page) => page.IsPlatformEnabled = true;
            ((IPageController)phone.App.MainPage).SendAppearing();
            ((Shell)phone.App.MainPage).CurrentPage.IsPlatformEnabled = true;
            return phone;
        }

        /// <summary>
        /// Runs the main loop until the condition holds, or for at most the timeout.
        /// </summary>
        public bool RunUntil(Func<bool> condition, TimeSpan timeout) => _loop.RunUntil(condition, timeout);

        void Show(AlertArguments args)
        {
            var buttons = new[] { args.Accept, args.Cancel }.Where(b => b != null).ToList();
            Console.WriteLine("[alert] " + args.Title + ": " + args.Message + " [" + string.Join(" | ", buttons) + "]");
            _loop.Post(_ => args.SetResult(Choose(buttons) is string answer && answer == args.Accept), null);
        }

        void Show(ActionSheetArguments args)
        {
            var buttons = args.Buttons.Concat(new[] { args.Destruction, args.Cancel }).Where(b => b != null).ToList();
            Console.WriteLine("[action sheet] " + args.Title + " [" + string.Join(" | ", buttons) + "]");
            _loop.Post(_ => args.SetResult(Choose(buttons) ?? args.Cancel), null);
        }

        void Show(PromptArguments args)
        {
            Console.WriteLine("[prompt] " + args.Title + ": " + args.Message + " [" + args.Accept + " | " + args.Cancel + "]");
            _loop.Post(_ => args.SetResult(Answer()), null);
        }

        /// <summary>
        /// The button whose text the user types, asked again for a text that is no button.
        /// </summary>
        string Choose(List<string> buttons)
        {
            var answer = Answer();
            while (answer != null && !buttons.Contains(answer))
            {
                Console.WriteLine("[phone] no such button: " + answer);
                answer = Answer();
            }
            return answer;
        }

        /// <summary>
        /// The user's typed line; an empty line or the end of input is the cancel button, null.
        /// </summary>
        string Answer()
        {
            var line = Input.ReadLine();
            Console.WriteLine("[phone] > " + line);
            return string.IsNullOrEmpty(line) ? null : line;
        }
    }
}
