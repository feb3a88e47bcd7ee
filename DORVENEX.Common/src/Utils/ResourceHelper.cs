/*
 * Reads entries from Application.Current.Resources and casts them to the requested type. A missing
 * key makes the lookup throw, and an entry of another type makes the cast throw.
 */
using Xamarin.Forms;

namespace DORVENEX.Common.Utils
{
    public static class ResourceHelper
    {
        public static int GetInt(string resourceName) => GetResource<int>(resourceName);

        public static double GetDouble(string resourceName) => GetResource<double>(resourceName);

        public static Color GetColor(string resourceName) => GetResource<Color>(resourceName);

        public static Style GetStyle(string resourceName) => GetResource<Style>(resourceName);

        static T GetResource<T>(string resourceName)
        {
            return (T)Application.Current.Resources[resourceName];
        }
    }
}
