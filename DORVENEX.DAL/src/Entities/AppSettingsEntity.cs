/*
 * SQLite row holding the app-wide flag for whether push notifications are enabled.
 */
namespace DORVENEX.DAL.Entities
{
    public class AppSettingsEntity : BaseEntity
    {
        public bool IsPushNotificationEnabled { get; set; }        
    }
}
