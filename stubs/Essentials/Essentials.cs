// Stand-in for the phone's browser, share sheet and clipboard (Xamarin.Essentials), with only
// what the app calls. Each writes on standard output what the phone does.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            Console.WriteLine("[browser] opens " + uri);
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public string Text { get; set; }
        public string Title { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Console.WriteLine("[share] " + request.Title + ": " + request.Text);
            return Task.CompletedTask;
        }
    }

    public static class Clipboard
    {
        static string _text;

        public static Task SetTextAsync(string text)
        {
            _text = text;
            Console.WriteLine("[clipboard] " + text);
            return Task.CompletedTask;
        }

        public static Task<string> GetTextAsync()
        {
            return Task.FromResult(_text);
        }
    }
}
