/*
 * Extends the Xamarin.Forms web view to report each accepted navigation start, each completed
 * navigation, and one finish once a burst of navigations settles, all through bindable commands.
 * Navigating events, including forwarded ones and Android source changes, first pass an external
 * URL check that may cancel them. Accepted starts raise a shared counter and record a start time,
 * and completions lower the counter and record a done time. One background watcher at a time polls
 * these fields, then fires FinishedCommand and resets them.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using DORVENEX.Common.Utils;
using DORVENEX.Common.Utils.Extensions;

namespace DORVENEX.Common.Controls
{
    public class EdWebView : Xamarin.Forms.WebView
    {
        #region Busy timing constants

        /// <summary>
        /// Poll interval of the finish watcher, and the quiet time needed after the last completed
        /// navigation.
        /// </summary>
        const int MinDoneMiliseconds = 400;
        const int MinBusyMiliseconds = 500;
        /// <summary>
        /// A navigation start older than this no longer counts as busy, so a missing Navigated
        /// event cannot hold the watcher forever.
        /// </summary>
        const int MaxBusyMiliseconds = 5000;

        #endregion

        #region Public properties

        #region CommoandProperties

        /// <summary>
        /// Executed when a navigation starts and is not cancelled
        /// </summary>
        public static readonly Xamarin.Forms.BindableProperty NavigatingCommandProperty
            = Xamarin.Forms.BindableProperty.Create("NavigatingCommand", typeof(ICommand), typeof(EdWebView), default(object), Xamarin.Forms.BindingMode.OneWay);

        /// <summary>
        /// Executed when a navigation has completed
        /// </summary>
        public static readonly Xamarin.Forms.BindableProperty NavigatedCommandProperty
            = Xamarin.Forms.BindableProperty.Create("NavigatedCommand", typeof(ICommand), typeof(EdWebView), default(object), Xamarin.Forms.BindingMode.OneWay);

        /// <summary>
        /// Fired when control is done loading. InitialURL and all its children
        /// </summary>
        public static readonly Xamarin.Forms.BindableProperty FinishedCommandProperty
            = Xamarin.Forms.BindableProperty.Create("FinishedCommand", typeof(ICommand), typeof(EdWebView), default(object), Xamarin.Forms.BindingMode.OneWay);

        #endregion

        /// <summary>
        /// Executed when a navigation starts and is not cancelled
        /// </summary>
        /// <value>The navigating command.</value>
        public ICommand NavigatingCommand
        {
            get { return (ICommand)GetValue(NavigatingCommandProperty); }
            set { SetValue(NavigatingCommandProperty, value); }
        }

        /// <summary>
        /// Executed when a navigation has completed
        /// </summary>
        /// <value>The navigated command.</value>
        public ICommand NavigatedCommand
        {
            get { return (ICommand)GetValue(NavigatedCommandProperty); }
            set { SetValue(NavigatedCommandProperty, value); }
        }

        /// <summary>
        /// Fired when control is done loading. InitialURL and all its children
        /// </summary>
        /// <value>The finished command.</value>
        public ICommand FinishedCommand
        {
            get { return (ICommand)GetValue(FinishedCommandProperty); }
            set { SetValue(FinishedCommandProperty, value); }
        }

        #endregion
       
        #region Busy indicator properties

        /// <summary>
        /// Set while a watcher task runs, so later navigations only update the fields it polls
        /// instead of starting another watcher.
        /// </summary>
        private bool _taskIsWorking;
        private Int32 _numberOfNavigations;

        private TimeSpan _lastBusy = TimeSpan.MinValue;
        /// <summary>
        /// MaxValue means no Navigated since the last reset; the current time minus it is negative,
        /// so the quiet-time test stays false.
        /// </summary>
        private TimeSpan _lastDone = TimeSpan.MaxValue;
        private object _lockObj = new object();
        private CancellationToken _cancellationToken;

        #endregion

        public EdWebView()
        {
            this.Navigating += OnNavigating;
            this.Navigated += OnNavigated;
        }

        /// <summary>
        /// Method to send navigating events from outside the control
        /// </summary>
        public void SendNavigating(Xamarin.Forms.WebNavigatingEventArgs e)
        {
            OnNavigating(this, e);
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // On Android a new URL source goes through the navigating path as a NewPage event, so
            // it is checked and counted too.
            if (DeviceHelper.IsDroid)
            {
                if (propertyName == Xamarin.Forms.WebView.SourceProperty.PropertyName)
                {
                    var urlSource = this.Source as Xamarin.Forms.UrlWebViewSource;
                    if (urlSource != null)
                    {
                        this.OnNavigating(this, new Xamarin.Forms.WebNavigatingEventArgs(Xamarin.Forms.WebNavigationEvent.NewPage, this.Source, urlSource.Url));
                    }
                }
            }
        }

        private void OnNavigating(object sender, Xamarin.Forms.WebNavigatingEventArgs e)
        {
            // A URL that is not an absolute URI makes the Uri constructor throw before any command
            // runs.
            var url = new Uri(e.Url);
            if (ExternalUrlManagerFactory.CanProcess(url))
            {
                e.Cancel = ExternalUrlManagerFactory.Process(url);
            }

            if (!e.Cancel)
            {
                NavigatingCommand?.ExecuteIfPossible(e);
                NotifyNavigate(+1);
                // Stamped before the watcher starts, so its first IsBusy check sees a real start
                // time rather than the MinValue sentinel.
                this._lastBusy = DateTime.Now.TimeOfDay;
                this.NotifyNavigatedCommand();
            }
            else if (_cancellationToken != default(CancellationToken))
            {
                _cancellationToken.ThrowIfCancellationRequested();
            }
        }

        private void OnNavigated(object sender, Xamarin.Forms.WebNavigatedEventArgs e)
        {
            NotifyNavigate(-1);
            _lastDone = DateTime.Now.TimeOfDay;
            NavigatedCommand?.ExecuteIfPossible(e);
        }

        private void NotifyNavigate(Int32 difference)
        {
            lock (_lockObj)
            {
                _numberOfNavigations += difference;
                // Clamped so extra Navigated events cannot leave a negative count that IsBusy
                // would treat as busy.
                if (_numberOfNavigations < 0)
                    _numberOfNavigations = 0;
            }
        }

        private Boolean IsBusy()
        {
            var currentTimeSpan = DateTime.Now.TimeOfDay;
            var diff = currentTimeSpan.Subtract(_lastBusy).TotalMilliseconds;

            // Example: one outstanding navigation started 1200 ms ago is busy; the same navigation
            // 5200 ms after its start is not.
            return (_numberOfNavigations != 0 && (_numberOfNavigations != 0 && diff <= MaxBusyMiliseconds));
        }

        private void NotifyNavigatedCommand()
        {
            if (_taskIsWorking)
                return;

            _taskIsWorking = true;
            _cancellationToken = new CancellationToken();

            Task.Factory.StartNew(async () =>
            {
                Func<Boolean> doneTimeElapsed = () =>
                {
                    var currentTimeSpan = DateTime.Now.TimeOfDay;
                    return (currentTimeSpan.Subtract(_lastDone).TotalMilliseconds > MinDoneMiliseconds);
                };

                // Example: a start at 0 and a done at 300 give a zero count at the 400 check, so
                // the finish fires. A child start at 350 leaves the 400 check busy with only 100
                // ms of quiet, so the finish fires at 800.
                while (IsBusy() && (!doneTimeElapsed()))
                {
                    await Task.Delay(MinDoneMiliseconds);
                }

                // This may run off the UI thread, once the loop judges the load finished.
                FinishedCommand?.ExecuteIfPossible(null);

                // Resetting to the sentinels and a zero count lets the next navigation start a
                // fresh watcher.
                _taskIsWorking = false;

                _lastBusy = TimeSpan.MinValue;
                _lastDone = TimeSpan.MaxValue;
                _numberOfNavigations = 0;
            }, _cancellationToken);

            if (_cancellationToken.IsCancellationRequested)
            {
                FinishedCommand?.ExecuteIfPossible(null);

                _taskIsWorking = false;

                _lastBusy = TimeSpan.MinValue;
                _lastDone = TimeSpan.MaxValue;
                _numberOfNavigations = 0;
            }
        }
    }
}
