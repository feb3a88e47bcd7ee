// Stand-in for Xamarin.Android: a context with its resources and theme.
using Android.Content.Res;

namespace Android.Content
{
    public class Context
    {
        public Context()
        {
            Resources = new Resources();
            Theme = new Resources.Theme();
        }

        public Resources Resources { get; }

        public Resources.Theme Theme { get; }
    }
}
