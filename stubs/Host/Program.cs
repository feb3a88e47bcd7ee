// Stands in for the Android phone running the app: plays the Android platform and device for
// Xamarin.Forms (as the app's Android activity would at launch), registers the device's services,
// creates and starts DORVENEX.Common.App, and lets a person use it by typed commands.
//
// Environment: DORVENEX_SHOP_URL (the shop's address, read by the app), DORVENEX_DATA (the app's
// data folder; otherwise the system's local application data folder), DORVENEX_HOST_QUIET_MS (how
// long the app must be quiet before a command counts as done, 700 by default) and
// DORVENEX_HOST_MAX_MS (the longest wait for that, 30000 by default). When the commands come from a
// file or pipe, each is echoed as "> COMMAND" before what it brings.
using System;
using System.IO;
using Acr.UserDialogs;
using DORVENEX.Common;
using DORVENEX.Common.Enums;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models;
using Xamarin.Forms;

namespace DORVENEX.Host
{
    public static class Program
    {
        private const int ScreenWidth = 1080;
        private const int ScreenHeight = 1920;

        public static int Main(string[] args)
        {
            // What the app or its libraries write to the console is not on screen.
            Console.SetOut(Console.Error);

            string data = Environment.GetEnvironmentVariable("DORVENEX_DATA");
            if (!string.IsNullOrEmpty(data))
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.GetFullPath(data));
            }
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create));

            AppDomain.CurrentDomain.UnhandledException += (sender, e) => Phone.ReportError((Exception)e.ExceptionObject);
            MainThread.Attach();
            AndroidPlatform.Init(ScreenWidth, ScreenHeight);
            var phone = new Phone(ScreenWidth, ScreenHeight);
            phone.TabIndex = name =>
            {
                TabType tab;
                return Enum.TryParse(name, true, out tab) && tab != TabType.None ? (int?)(int)tab : null;
            };
            phone.Commands["push"] = text => ContainerRegistration.Resolve<IPushNotificationService>()
                .RaiseNotificationReceived(new PushNotificationData { Message = text });

            try
            {
                App.ScreenWidth = ScreenWidth;
                App.ScreenHeight = ScreenHeight;
                ContainerRegistration.RegisterInstance<IToastService>(new ToastService());
                ContainerRegistration.RegisterInstance<ISecureStorageService>(new SecureStorageService());
                ContainerRegistration.RegisterInstance<ICookieManager>(new CookieManager());
                ContainerRegistration.RegisterInstance<IRawPushNotificationService>(new RawPushNotificationService());
                ContainerRegistration.RegisterInstance<IRawTrackingService>(new RawTrackingService());
                ContainerRegistration.RegisterInstance<IUserDialogs>(UserDialogs.Instance);

                var app = new App();
                Application.Current = app;
                app.SendStart();
            }
            catch (Exception e)
            {
                Phone.ReportError(e);
            }

            phone.Run();
            return 0;
        }
    }
}
