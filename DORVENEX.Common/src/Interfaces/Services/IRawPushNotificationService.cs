/*
 * Lower-level push contract for enabling and disabling, checking the application's notification
 * settings, and enabling Firebase notifications.
 */
namespace DORVENEX.Common.Interfaces.Services
{
    public interface IRawPushNotificationService
    {
        void Enable();
        void Disable();

        bool HasApplicationNoticationSettingsEnabled();

        void EnableFirebaseNorifications();
    }
}
