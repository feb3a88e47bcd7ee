/*
 * Base for page view models that take a typed navigation parameter, follow appearing and
 * disappearing, and drive a delayed busy spinner. SetParam stores the parameter and then calls
 * OnInitialize. OnAppearing records the current navigation target, re-attaches events and runs the
 * page hook, then passes the change on to child listeners. BusyAction, NotifyBusy and NotifyDone
 * share one locked counter from which IsBusy is derived, so overlapping work keeps the spinner on
 * until the last piece ends.
 */
using DORVENEX.Base.Helpers;
using DORVENEX.Common.Enums;
using DORVENEX.Common.Interfaces;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models;
using DORVENEX.Common.Navigation;
using DORVENEX.Common.Utils;
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using DORVENEX.Base.Enums;
using Xamarin.Forms;

namespace DORVENEX.Common.ViewModels
{
    public abstract class BaseViewModel<TParam> : ObservableObject, IBaseViewModel, IDisposable, IAppearanceListener
    {
        /// <summary>
        /// Milliseconds an action must run before the spinner is shown, and milliseconds IsBusy
        /// waits after the counter reaches zero before it is re-evaluated.
        /// </summary>
        protected const int LoadingSpinnerStartDelay = 500;
        protected const int LoadingSpinnerFinishDelay = 200;

        private bool _isBusy;
        private string _title = string.Empty;
        private int _busyCounter;
        private object _busyLock = new object();

        private bool disposedValue;

        protected BaseViewModel(INavigationService navigationService)
        {
            NavigationService = navigationService;

            CloseModal = CommandFactory.Instance.Create(() => CloseModalView());
        }

        protected INavigationService NavigationService { get; private set; }

        protected TParam Parameter { get; private set; }

        public ICommand CloseModal { get; private set; }

        public NavigationTarget NavigationTarget { get; set; }
        public bool IsModal { get; set; }

        /// <summary>
        /// The setter casts to TParam, so a value of another type throws; it goes through SetParam,
        /// so OnInitialize runs.
        /// </summary>
        public object ParameterObject
        {
            get
            {
                return Parameter;
            }
            set
            {
                SetParam((TParam)value);
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                SetProperty(ref _isBusy, value);
                OnIsBusyChanged(value);
            }
        }

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public NavigationTarget PreviousNavigationTarget
        {
            get { return NavigationHelper.PreviousTarget; }
        }

        /// <summary>
        /// The navigation target is recorded before any hook runs, and child listeners are told
        /// last, after the page has attached its events.
        /// </summary>
        public void OnAppearing()
        {
            NavigationHelper.SetCurrentTarget(NavigationTarget);

            AttachEvents();
            DoOnAppearing();

            NotifyPropertiesAppearing();
        }

        public void OnDisappearing()
        {
            DetachEvents();
            DoOnDisappearing();

            NotifyPropertiesDisappearing();
        }

        public virtual Task Reload()
        {
            return Task.FromResult(true);
        }

        public void SetParam(TParam parameter)
        {
            Parameter = parameter;
            OnInitialize(parameter);
        }

        public void AppearingChanged(bool appeared)
        {
            if (appeared)
            {
                OnAppearing();
            }
            else
            {
                OnDisappearing();
            }
        }

        protected virtual void OnIsBusyChanged(bool value)
        {
        }

        protected virtual void OnInitialize(TParam parameter)
        {
        }

        protected virtual void AttachEvents()
        {
            // Detaching first keeps a page that appears several times from subscribing its
            // handlers twice, as long as overrides call base before they attach.
            DetachEvents();
        }

        protected virtual void DetachEvents()
        {
        }

        protected virtual void DoOnAppearing()
        {
        }

        protected virtual void DoOnDisappearing()
        {
        }

        /// <summary>
        /// Example: an action that ends in 100 ms cancels the deferred NotifyBusy before it fires,
        /// and NotifyDone's decrement is clamped from -1 back to 0. An action taking 800 ms raises
        /// the counter at 500 ms, and IsBusy drops 200 ms after it ends.
        /// </summary>
        protected async Task BusyAction(Func<Task> action)
        {
            var cts = new CancellationTokenSource();

            DeferredExecutionHelper.Execute(() => NotifyBusy(), LoadingSpinnerStartDelay, cts.Token);

            try
            {
                await action();
            }
            finally
            {
                // Runs even if the action throws, so the token for the pending spinner start is
                // cancelled and the counter is released. The exception still reaches the caller.
                cts.Cancel();
                NotifyDone();
            }
        }

        protected Task CloseModalView(bool animated = true)
        {
            return NavigationService.CloseModal(animated);
        }

        protected void NotifyBusy()
        {
            lock (_busyLock)
            {
                _busyCounter++;
                RaiseIsBusy();
            }
        }

        protected void NotifyDone()
        {
            lock (_busyLock)
            {
                _busyCounter--;
                if (_busyCounter < 0)
                {
                    _busyCounter = 0;
                }

                // IsBusy is not cleared at once: RaiseIsBusy reads the counter when it runs 200 ms
                // later, so a NotifyBusy arriving in between keeps the spinner on.
                if (_busyCounter == 0)
                {
                    var cts = new CancellationTokenSource();
                    DeferredExecutionHelper.Execute(() => RaiseIsBusy(), LoadingSpinnerFinishDelay, cts.Token);
                }
            }
        }

        protected void DisplayTab(TabType tabType)
        {
            // Subscribers must register for "DisplayTab" with object and int type arguments; the
            // tab is sent as its integer value.
            MessagingCenter.Send<object, int>(this, "DisplayTab", (int)tabType);
        }

        private void RaiseIsBusy()
        {
            IsBusy = _busyCounter != 0;
        }

        private void NotifyPropertiesAppearing()
        {
            NotifyAppearing(true);
        }

        private void NotifyPropertiesDisappearing()
        {
            NotifyAppearing(false);
        }

        private void NotifyAppearing(bool appeared)
        {
            // GetRuntimeProperties also returns non-public and inherited properties, and each
            // getter is invoked. Every property whose current value implements IAppearanceListener
            // receives the same flag, so nested view models follow their page.
            var props = this.GetType().GetRuntimeProperties();

            foreach (var prop in props)
            {
                var appearanceListener = prop.GetValue(this) as IAppearanceListener;
                appearanceListener?.AppearingChanged(appeared);
            }
        }

        protected virtual void DisposeManagedObjects() {}

        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    DisposeManagedObjects();
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
