// Stand-in for the Android support library (Xamarin.Android.Support.v7.AppCompat): the app bar,
// here only its navigation icon.
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar()
        {
        }

        public Toolbar(Context context) : base(context)
        {
        }

        public Drawable NavigationIcon { get; set; }
    }
}
