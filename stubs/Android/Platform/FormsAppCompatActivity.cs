// Stand-in for Xamarin.Forms.Platform.Android: the Forms activity, the context the renderers live in.
using Android.Content;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Context
    {
    }
}
