// Stands in for the Android platform of Xamarin.Forms (what Forms.Init sets up on a phone): the
// platform services with RuntimePlatform Android, the main-thread dispatcher, timers, the
// animation ticker, the screen's metrics, the system styles, the app's file store and the phone's
// language (German, de-DE).
using System;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DORVENEX.Host
{
    public class AndroidPlatform : IPlatformServices
    {
        private static readonly HttpClient Http = new HttpClient();

        /// <summary>Set when the app asks to quit.</summary>
        public static bool QuitRequested { get; private set; }

        /// <summary>Plays Forms.Init: the phone's language, platform services, device info, idiom and system resources.</summary>
        public static void Init(int pixelWidth, int pixelHeight)
        {
            CultureInfo german = new CultureInfo("de-DE");
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = german;
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = german;
            Device.PlatformServices = new AndroidPlatform();
            Device.Info = new AndroidDeviceInfo(pixelWidth, pixelHeight);
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(new string[0]);
            DependencyService.Register<ISystemResourcesProvider, AndroidSystemResources>();
            Log.Listeners.Add(new DelegateLogListener((category, message) => Console.Error.WriteLine("forms " + category + ": " + message)));
        }

        public bool IsInvokeRequired
        {
            get { return !MainThread.IsCurrent; }
        }

        public string RuntimePlatform
        {
            get { return Device.Android; }
        }

        public OSAppTheme RequestedTheme
        {
            // This is always Light. Forms on Android reads the device's night mode instead.
            get { return OSAppTheme.Light; }
        }

        public void BeginInvokeOnMainThread(Action action)
        {
            MainThread.Post(action);
        }

        public Ticker CreateTicker()
        {
            return new MainThreadTicker();
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(input));
            var text = new StringBuilder();
            foreach (byte b in hash)
            {
                text.Append(b.ToString("x2"));
            }
            return text.ToString();
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Small:
                    return 14;
                case NamedSize.Medium:
                    return 17;
                case NamedSize.Large:
                    return 22;
                case NamedSize.Body:
                    return 16;
                case NamedSize.Caption:
                    return 12;
                case NamedSize.Header:
                    return 96;
                case NamedSize.Title:
                    return 24;
                case NamedSize.Subtitle:
                    return 16;
                default:
                    return 14;
            }
        }

        /// <summary>
        /// Every name gives Color.Default here. Forms on Android maps the platform's named colors
        /// to their actual values.
        /// </summary>
        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            HttpResponseMessage response = await Http.GetAsync(uri, cancellationToken);
            if (!response.IsSuccessStatusCode)
            {
                return null;
            }
            return await response.Content.ReadAsStreamAsync(cancellationToken);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new AppFileStore();
        }

        /// <summary>
        /// This only writes a line. Forms on Android starts a view intent, which opens the link in
        /// another app.
        /// </summary>
        public void OpenUriAction(Uri uri)
        {
            Output.Line("opened: " + uri.OriginalString);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => MainThread.Post(() =>
            {
                if (callback())
                {
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                }
                else
                {
                    timer.Dispose();
                }
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication()
        {
            QuitRequested = true;
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // This is always zero by zero. Forms on Android measures the element's native view
            // through its renderer within the given constraints.
            return new SizeRequest(new Size(0, 0));
        }

        /// <summary>The animation clock: a frame every 16 ms on the main thread while animations run.</summary>
        private class MainThreadTicker : Ticker
        {
            private Timer _timer;

            protected override void EnableTimer()
            {
                // Frames come from a 16 ms timer posted to the main thread, not from Android's
                // display frame callbacks, so frame timing only approximates a phone's.
                _timer = new Timer(_ => MainThread.Post(() => SendSignals(-1)), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        private class AndroidDeviceInfo : DeviceInfo
        {
            /// <summary>
            /// The density is fixed at 3, so a 1080-pixel-wide screen scales to 360 units. Forms on
            /// Android reads the density from the display metrics.
            /// </summary>
            private const double Density = 3;

            private readonly Size _pixels;

            public AndroidDeviceInfo(int width, int height)
            {
                _pixels = new Size(width, height);
                CurrentOrientation = width > height ? DeviceOrientation.Landscape : DeviceOrientation.Portrait;
            }

            public override Size PixelScreenSize
            {
                get { return _pixels; }
            }

            public override Size ScaledScreenSize
            {
                get { return new Size(_pixels.Width / Density, _pixels.Height / Density); }
            }

            public override double ScalingFactor
            {
                get { return Density; }
            }
        }

        /// <summary>The files of the app's own store, in its data folder.</summary>
        private class AppFileStore : IIsolatedStorageFile
        {
            /// <summary>
            /// Paths resolve under the host's local application data folder. Forms on Android wraps
            /// the app's isolated storage instead.
            /// </summary>
            private static string Full(string path)
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), path);
            }

            public Task CreateDirectoryAsync(string path)
            {
                Directory.CreateDirectory(Full(path));
                return Task.CompletedTask;
            }

            public Task<bool> GetDirectoryExistsAsync(string path)
            {
                return Task.FromResult(Directory.Exists(Full(path)));
            }

            public Task<bool> GetFileExistsAsync(string path)
            {
                return Task.FromResult(File.Exists(Full(path)));
            }

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path)
            {
                return Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
            }

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
            {
                return Task.FromResult<Stream>(new FileStream(Full(path), mode, access));
            }

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            {
                return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
            }
        }
    }

    /// <summary>Android's system styles for Device.Styles.</summary>
    public class AndroidSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            resources[Device.Styles.TitleStyleKey] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = 24.0 } } };
            resources[Device.Styles.SubtitleStyleKey] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = 16.0 } } };
            resources[Device.Styles.BodyStyleKey] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = 14.0 } } };
            resources[Device.Styles.CaptionStyleKey] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = 12.0 } } };
            resources[Device.Styles.ListItemTextStyleKey] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = 16.0 } } };
            resources[Device.Styles.ListItemDetailTextStyleKey] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = 14.0 } } };
            return resources;
        }
    }
}
