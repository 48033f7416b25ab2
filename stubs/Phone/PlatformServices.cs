// Stand-in for the Xamarin.Forms platform of the phone's head project, with no renderer: the
// main thread is the phone's MainLoop and nothing is drawn or measured.
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    class PlatformServices : IPlatformServices, ISystemResourcesProvider
    {
        readonly MainLoop _loop;

        public PlatformServices(MainLoop loop)
        {
            _loop = loop;
        }

        public bool IsInvokeRequired => Thread.CurrentThread != _loop.Thread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light here, whereas the Android platform follows the device's dark-theme setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => _loop.Post(_ => action(), null);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        /// <summary>
        /// Every named size gives 14 here, whereas the Android platform gives a different size for
        /// each NamedSize.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        public Color GetNamedColor(string name) => Color.Default;

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _loop.Post(__ =>
            {
                if (!callback())
                {
                    timer.Dispose();
                }
            }, null), null, interval, interval);
        }

        public Ticker CreateTicker() => throw new NotSupportedException("The phone draws no animation.");

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) => throw new NotSupportedException();

        public void QuitApplication() => throw new NotSupportedException();

        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
