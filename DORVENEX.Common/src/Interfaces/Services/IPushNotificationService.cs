/*
 * Contract for checking and switching push notifications on or off, enabling Firebase
 * notifications, and raising a received notification's data.
 */
using DORVENEX.Common.Models;

namespace DORVENEX.Common.Interfaces.Services
{
    public interface IPushNotificationService
    {
        bool ArePushNotificationsEnabled();
        void EnablePushNotifications();
        void DisablePushNotifications();
        void EnableFirebaseNotifications();

        void RaiseNotificationReceived(PushNotificationData pushNotificationData);
    }
}
