// The ad banner of the pages. Its renderer and the ad service belong to the phone heads
// (Android/iOS), which are not part of this project; here it is a plain view that shows nothing.
using Xamarin.Forms;

namespace dicoCouture.Controls
{
    public class AdControlView : View
    {
        public static readonly BindableProperty AdUnitIdAndroidProperty =
            BindableProperty.Create(nameof(AdUnitIdAndroid), typeof(string), typeof(AdControlView));

        public static readonly BindableProperty AdUnitIdiOsProperty =
            BindableProperty.Create(nameof(AdUnitIdiOs), typeof(string), typeof(AdControlView));

        public string AdUnitIdAndroid
        {
            get => (string)GetValue(AdUnitIdAndroidProperty);
            set => SetValue(AdUnitIdAndroidProperty, value);
        }

        public string AdUnitIdiOs
        {
            get => (string)GetValue(AdUnitIdiOsProperty);
            set => SetValue(AdUnitIdiOsProperty, value);
        }
    }
}
