/*
 * Combines the device-level push notification state with the app's stored preference. Enabling or
 * disabling switches the raw platform service first and then saves the matching flag. Incoming
 * notifications are shown as a message dialog only while both sides allow them.
 */
using System;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models;
using Xamarin.Forms;

namespace DORVENEX.Common.Services
{
    public class PushNotificationService : IPushNotificationService
    {
        private readonly IRawPushNotificationService _rawPushNotificationService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IDialogService _dialogService;

        public PushNotificationService(IRawPushNotificationService rawPushNotificationService, IAppSettingsService appSettingsService, IDialogService dialogService)
        {
            _rawPushNotificationService = rawPushNotificationService;
			_appSettingsService = appSettingsService;
            _dialogService = dialogService;
        }

        public bool ArePushNotificationsEnabled()
        {
            // Both the device setting and the stored app flag must be on. If either is off, this
            // returns false and RaiseNotificationReceived drops incoming notifications.
            return _rawPushNotificationService.HasApplicationNoticationSettingsEnabled() && _appSettingsService.IsPushNotificationEnabled;
        }

        public void EnablePushNotifications()
        {
            _rawPushNotificationService.Enable();
            SavePushNotificationSetting(true);
        }

        public void DisablePushNotifications()
        {
            _rawPushNotificationService.Disable();
            SavePushNotificationSetting(false);
        }

        public void EnableFirebaseNotifications()
        {
            _rawPushNotificationService.EnableFirebaseNorifications();
            SavePushNotificationSetting(true);
        }

        public void RaiseNotificationReceived(PushNotificationData pushNotificationData)
        {
            if(pushNotificationData != null && ArePushNotificationsEnabled())
            {
                // Posted to the main thread so the dialog is shown there. This method returns
                // without waiting for the dialog.
                Device.BeginInvokeOnMainThread(async () => { await _dialogService.ShowMessage(pushNotificationData.Message, string.Empty); });
            }
        }

        private void SavePushNotificationSetting(bool enabled)
        {
            // Goes through IAppSettingsService, which saves the settings record on every set.
            _appSettingsService.IsPushNotificationEnabled = enabled;
        }
    }
}
