/*
 * Stream image source that carries a Key, which DorvenexCacheKeyFactory reads.
 */
using Xamarin.Forms;

namespace DORVENEX.Common.Utils.Cache
{
    public class DorvenexImageSource : StreamImageSource
    {
        public string Key { get; set; }
    }

}
