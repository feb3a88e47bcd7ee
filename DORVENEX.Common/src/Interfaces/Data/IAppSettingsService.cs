/*
 * App-wide setting for whether push notifications are switched on.
 */
namespace DORVENEX.Common.Interfaces.Data
{
    public interface IAppSettingsService
    {
        bool IsPushNotificationEnabled { get; set; }
    }
}
