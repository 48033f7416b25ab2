// Stand-in for the Xamarin.Forms.PancakeView package (not served here): the rounded, shadowed
// container that the search page uses, as a plain ContentView with no renderer.
namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
        public CornerRadius CornerRadius { get; set; }

        public DropShadow Shadow { get; set; }
    }

    public class DropShadow
    {
        public float BlurRadius { get; set; }
    }
}
