/*
 * Read-only configuration strings: an app identifier, the database name, general and platform push
 * topics, and the notification body key.
 */
namespace DORVENEX.Common.Interfaces.Services
{
    public interface ISettingsProvider
    {
        string HockeyAppId { get; }
        string DbName { get; }
		string PushNotificationsGeneralTopic { get; }
		string PushNotificationsPlatformTopic { get; }
		string NotificationBodyKey { get; }
	}
}
