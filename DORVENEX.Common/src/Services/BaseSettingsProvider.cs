/*
 * Supplies fixed push notification topic and message key names, plus a default database file name.
 * Each platform provides its own platform topic and HockeyAppId, and may override DbName.
 */
using DORVENEX.Common.Interfaces.Services;

namespace DORVENEX.Common.Services
{
    public abstract class BaseSettingsProvider : ISettingsProvider
    {
        public abstract string PushNotificationsPlatformTopic { get;}
        public string PushNotificationsGeneralTopic
        {
			get { return "general"; }
        }
        public string NotificationBodyKey
        {
            get { return "dorvenex_message"; }
        }

        public virtual string DbName
        {
            get { return "DorvenexDb.db3"; }
        }

        public abstract string HockeyAppId { get; }
    }
}
