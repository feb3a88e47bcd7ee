/*
 * Gives FFImageLoading the Key of a DorvenexImageSource as its cache key; any other image source
 * yields null.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace DORVENEX.Common.Utils.Cache
{
    public class DorvenexCacheKeyFactory : ICacheKeyFactory
    {
        public string GetKey(ImageSource imageSource, object bindingContext)
        {
            return (imageSource as DorvenexImageSource)?.Key;
        }
    }
}
