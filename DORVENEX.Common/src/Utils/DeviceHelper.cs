/*
 * Compares Device.RuntimePlatform with the Android and iOS platform constants.
 */
using Xamarin.Forms;

namespace DORVENEX.Common.Utils
{
    public static class DeviceHelper
    {
        public static bool IsDroid => Device.RuntimePlatform == Device.Android;
        public static bool IsiOS => Device.RuntimePlatform == Device.iOS;
    }
}
