// Stand-in for Xamarin.Android: a drawable, remembering the resource id it was loaded from.
namespace Android.Graphics.Drawables
{
    public class Drawable
    {
        public Drawable(int resourceId)
        {
            ResourceId = resourceId;
        }

        public int ResourceId { get; }
    }
}
