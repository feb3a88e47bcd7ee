// Stand-in for Xamarin.Android: the device's API level. The host may set Build.VERSION.SdkInt to
// play an older device; it defaults to Android 11 (R).
namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Lollipop = 21,
        R = 30
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.R;
        }
    }
}
