using System.Windows.Input;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Utils;
using DORVENEX.Base.Enums;
using Xamarin.Forms;

namespace DORVENEX.Common.ViewModels
{

    /// <summary>
    /// Base ViewModel for WebView based ViewModels
    /// </summary>
    /// <typeparam name="TParam">Type of parameters passed when initializing the View Model</typeparam>
    public abstract class BaseWebViewViewModel<TParam> : BaseViewModel<TParam>
    {
        protected BaseWebViewViewModel(
            INavigationService navigationService,
            IDialogService dialogService) : base(navigationService)
        {
            DialogService = dialogService;

            // create navigation commands
            NavigatedCommand = CommandFactory.Instance.Create<WebNavigatedEventArgs>(e => OnNavigated(e));
            NavigatingCommand = CommandFactory.Instance.Create<WebNavigatingEventArgs>( e => OnNavigating(e));
            FinishedLoadingCommand = CommandFactory.Instance.Create(() => OnFinishedLoading());
        }

        /// <summary>
        /// Dialog service for informing the user of the page status
        /// </summary>
        protected IDialogService DialogService { get; private set; }

        #region Properties

        private string _url;
        public string Url
        {
            get { return _url; }
            set { 
                if (SetProperty(ref _url, value))
                {
                    OnUrlChanged();
                }
            }
        }

        private bool _isNavigating;
        public bool IsNavigating
        {
            get { return _isNavigating; }
            set { SetProperty(ref _isNavigating, value); }
        }

        private ICommand _navigatingCommand;
        public ICommand NavigatingCommand
        {
            get { return _navigatingCommand; }
            set { SetProperty(ref _navigatingCommand, value); }
        }

        private ICommand _navigatedCommand;
        public ICommand NavigatedCommand
        {
            get { return _navigatedCommand; }
            set { SetProperty(ref _navigatedCommand, value); }
        }

        private ICommand _finishedLoadingCommand;
        public ICommand FinishedLoadingCommand
        {
            get { return _finishedLoadingCommand; }
            set {  SetProperty(ref _finishedLoadingCommand, value);}
        }

        #endregion  // Properties

        #region Event Handlers

        //Override this method when some action needs to be performed after the Url changes
        protected virtual void OnUrlChanged()
        {
        }

        // Called after navigation finishes. If error occurs (e.g. internet not reachable)
        // OnFininishedLoading will not be called
        protected virtual void OnNavigated(WebNavigatedEventArgs e)
        {
        }

        // Called before navigation to a new url
        protected virtual void OnNavigating(WebNavigatingEventArgs e)
        {
            if (!IsNavigating)
            {
                NotifyBusy();
            }

            IsNavigating = true;
        }

        // Called after finish navigation
        protected virtual void OnFinishedLoading()
        {
            IsNavigating = false;
            NotifyDone();
        }


        #endregion
    }
}
