namespace DORVENEX.Common.Services
{
    /// <summary>
    /// The app's settings on Android.
    /// </summary>
    public class SettingsProvider : BaseSettingsProvider
    {
        public override string PushNotificationsPlatformTopic => "android";

        public override string HockeyAppId => string.Empty;
    }
}
