/*
 * Sets up the Xamarin.Forms application with an AppShell as its main page; one constructor also
 * stores a location string in the static _ddbLocation field.
 */
using Xamarin.Forms;

namespace dicoCouture
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            MainPage = new AppShell();
        }

        public App(string ddbLocation)
        {
            InitializeComponent();

            // Assigned before the AppShell is created, so its construction already sees the value.
            _ddbLocation = ddbLocation;

            MainPage = new AppShell();
        }

        /// <summary>
        /// Static, so the value is shared app-wide; it stays empty if the parameterless constructor
        /// is used.
        /// </summary>
        public static string _ddbLocation = string.Empty;

        protected override void OnStart()
        {

        }

        protected override void OnSleep()
        {

        }

        protected override void OnResume()
        {

        }
    }
}
