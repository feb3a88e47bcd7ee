// Stand-in for Xamarin.Android: the app's resources; a drawable loaded by id carries that id.
using Android.Graphics.Drawables;

namespace Android.Content.Res
{
    public class Resources
    {
        public Drawable GetDrawable(int id)
        {
            return new Drawable(id);
        }

        public Drawable GetDrawable(int id, Theme theme)
        {
            return new Drawable(id);
        }

        public class Theme
        {
        }
    }
}
