// Stand-in for Xamarin.Forms.Platform.Android.AppCompat: the navigation page renderer. The host
// plays the platform: it sets Context (the activity), hands the page over with SetElement, adds the
// toolbar view (AddView, with the app's toolbar id), calls Layout to lay it out, and sends the
// toolbar's navigation click through View.IOnClickListener. OnClick pops the page.
using Android.Content;
using Android.Views;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    public class NavigationPageRenderer : ViewGroup, AView.IOnClickListener
    {
        public NavigationPageRenderer()
        {
        }

        public NavigationPageRenderer(Context context) : base(context)
        {
        }

        public NavigationPage Element { get; private set; }

        public void SetElement(NavigationPage element)
        {
            Element = element;
        }

        public void OnClick(AView v)
        {
            Element?.PopAsync();
        }
    }
}
