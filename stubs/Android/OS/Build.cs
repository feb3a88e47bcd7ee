// Stand-in for Xamarin.Android: the device's API level. The host may set Build.VERSION.SdkInt to
// play an older device; it defaults to Android 11 (R).
namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Kitkat = 19,
        KitkatWatch = 20,
        Lollipop = 21,
        LollipopMr1 = 22,
        M = 23,
        N = 24,
        NMr1 = 25,
        O = 26,
        OMr1 = 27,
        P = 28,
        Q = 29,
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
