// Stands in for the Android device's side of the app's platform services: the toast display, the
// key store, the web views' cookie store, Firebase push notifications and the HockeyApp tracking
// sink. Toasts and tracked events are printed as they happen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using DORVENEX.Common.Configurations;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models.Tracking;

namespace DORVENEX.Host
{
    public class ToastService : IToastService
    {
        public Task ShowAsync(ToastConfig toastConfig, CancellationToken cancelationToken)
        {
            Output.Line("toast: " + toastConfig?.Message);
            return Task.CompletedTask;
        }
    }

    /// <summary>The key store: values per user id and key, kept in a file in the app's data folder.</summary>
    public class SecureStorageService : ISecureStorageService
    {
        private readonly object _gate = new object();
        private readonly string _file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "keystore.json");

        public void Store(string userId, string key, string value)
        {
            Change(values => values[Key(userId, key)] = value);
        }

        public string Restore(string userId, string key)
        {
            lock (_gate)
            {
                string value;
                return Load().TryGetValue(Key(userId, key), out value) ? value : null;
            }
        }

        public void Remove(string userId, string key)
        {
            Change(values => values.Remove(Key(userId, key)));
        }

        private static string Key(string userId, string key)
        {
            return (userId ?? string.Empty) + "/" + key;
        }

        private void Change(Action<Dictionary<string, string>> change)
        {
            lock (_gate)
            {
                Dictionary<string, string> values = Load();
                change(values);
                File.WriteAllText(_file, JsonSerializer.Serialize(values));
            }
        }

        private Dictionary<string, string> Load()
        {
            return File.Exists(_file)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_file))
                : new Dictionary<string, string>();
        }
    }

    public class CookieManager : ICookieManager
    {
        public void RemoveCookies(string url)
        {
            WebViews.RemoveCookies(url);
        }
    }

    /// <summary>Firebase push on the device: nothing to switch; the system's notification setting is on.</summary>
    public class RawPushNotificationService : IRawPushNotificationService
    {
        public void Enable()
        {
        }

        public void Disable()
        {
        }

        public bool HasApplicationNoticationSettingsEnabled()
        {
            return true;
        }

        public void EnableFirebaseNorifications()
        {
        }
    }

    /// <summary>The tracking sink: prints each event with the fields that were set.</summary>
    public class RawTrackingService : IRawTrackingService
    {
        public void LogEvent(TrackingData data)
        {
            if (data == null)
            {
                return;
            }
            var fields = data.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .Select(p => new { p.Name, Value = p.GetValue(data), Default = p.PropertyType.IsValueType ? Activator.CreateInstance(p.PropertyType) : null })
                .Where(f => f.Value != null && !f.Value.Equals(f.Default) && !(f.Value is string text && text.Length == 0))
                .Select(f => f.Name + "=" + f.Value);
            Output.Line(string.Join(" ", new[] { "track: " + data.GetType().Name }.Concat(fields)));
        }
    }
}
