/*
 * Home tab shown as a web page. Each time the tab appears it fetches the REST URL set and loads
 * the home page address with a timestamp. This runs under the busy indicator for logged-in users
 * and on a background task otherwise. The timestamp is kept for up to 120 minutes, and the first
 * non-empty load also calls the user service's EnsureAuth. Links recognized as application URLs
 * are cancelled in the web view and handed to app navigation. A flag keeps a second navigation
 * from starting while one is running.
 */
using DORVENEX.API.Interfaces;
using DORVENEX.Base.Enums;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Navigation;
using DORVENEX.Common.Strings;
using DORVENEX.Common.Utils;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DORVENEX.Common.ViewModels.Tabs
{
    public class HomePageViewModel : BaseWebViewViewModel<object>
    {
        public HomePageViewModel(INavigationService navigationService,
                                 IDialogService dialogService,
                                 IRestUrlsService restUrlsProvider,
                                 SearchViewModel searchViewModel,
			                     IUserService userService) : base(navigationService, dialogService)
        {
            _restUrlsProvider = restUrlsProvider;
            _searchViewModel = searchViewModel;
            _userService = userService;
            ScannerCommand = CommandFactory.Instance.Create(() => NavigationService.NavigateToModal(NavigationTarget.BarcodeScanner), null, PrivilegeType.Scanner);
            CalculatorCommand = CommandFactory.Instance.Create(() => NavigationService.NavigateToModal(NavigationTarget.CalculatorHome), null, PrivilegeType.Calculator);
            Title = Resources.HomePageTitle; //HomePage is also webpage therefore we need to specify fallback title
        }

        public ICommand ScannerCommand { get; private set; }
        public ICommand CalculatorCommand { get; private set; }
        public SearchViewModel SearchViewModel => _searchViewModel;

	    protected override void DoOnAppearing()
	    {
		    // Cleared on each appearance, so app links are accepted again whenever the page is
		    // shown.
		    _isNavigatingToAppUrl = false;
		    base.DoOnAppearing();
		    if(_userService.IsLoggedIn)
		    {
			    BusyAction(async () =>
			    {
				    var restUrls = await _restUrlsProvider.Get();
				    SetUrl(restUrls?.HomePage);
			    });
		    }
		    else
		    {
			    Task.Run(async () =>
			    {
				    var restUrls = await _restUrlsProvider.Get();
				    SetUrl(restUrls?.HomePage);
				    NotifyDone();
				});
		    }
	    }

	    private void SetUrl(string url)
	    {
		    if(!string.IsNullOrEmpty(url))
		    {
			    // The timestamp is renewed only on the first load or after more than 120 minutes;
			    // otherwise the old one is reused. For example, returning after 30 minutes loads
			    // the URL with the same timestamp.
			    if(_lastViewed == DateTime.MinValue ||
				   DateTime.Now.Subtract(_lastViewed).TotalMinutes > 120)
			    {
				    _lastViewed = DateTime.Now;
			    }
			    Url = UrlHelper.AddTimeStamp(url, _lastViewed);
			    // EnsureAuth runs only once, after the first non-empty URL, and every later load
			    // returns here.
			    if(_appStarted)
			    {
				    return; 
			    }

			    _appStarted = true;
				_userService.EnsureAuth(() => Task.FromResult(true));
			}
	    }

	    private bool _appStarted;
	    private DateTime _lastViewed = DateTime.MinValue;
	    private readonly IRestUrlsService _restUrlsProvider;
	    private readonly SearchViewModel _searchViewModel;
	    private readonly IUserService _userService;
	    private bool _isNavigatingToAppUrl;

	    protected override async void OnNavigating(WebNavigatingEventArgs e)
	    {
		    base.OnNavigating(e);
		    if(UrlNavigationHelper.IsApplicationUrl(e.Url))
		    {
			    e.Cancel = true;
			    IsNavigating = false;
			    // An app link that arrives while the first navigation is still awaited is
			    // cancelled but not followed.
			    if(!_isNavigatingToAppUrl)
			    {
				    _isNavigatingToAppUrl = true;
				    await NavigationService.NavigateTo(e.Url);
				    _isNavigatingToAppUrl = false;
			    }
				NotifyDone();
			}
	    }
    }
}
