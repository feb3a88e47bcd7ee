/*
 * Registration screen shown in a web view. Initialization loads the REST URL set and points the
 * view at its registration address. A navigation to a login-with-token link is intercepted: the
 * web view's navigation is cancelled, the user is logged in from that URL, completion is
 * signalled, and two modal layers are closed.
 */
using DORVENEX.API.Interfaces;
using DORVENEX.Common.Interfaces.Auth;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Strings;
using DORVENEX.Common.Utils;
using Xamarin.Forms;

namespace DORVENEX.Common.ViewModels.Auth
{
    public class RegisterViewModel : BaseWebViewViewModel<IAuthCall>
    {
		private readonly IUserService _userService;
		private readonly IRestUrlsService _restUrlsProvider;

		public RegisterViewModel(IUserService userService,
								 INavigationService navigationService,
							     IDialogService dialogService,
								 IRestUrlsService restUrlsProvider) : base(navigationService, dialogService)
	    {
		    _userService = userService;
			_restUrlsProvider = restUrlsProvider;

		    Title = Resources.Auth_RegisterTitle;
	    }

	    protected override async void OnInitialize(IAuthCall parameter)
		{
			base.OnInitialize(parameter);
			await BusyAction(async () =>
			{
				var restUrls = await _restUrlsProvider.Get();
				Url = restUrls?.Register;
			});
		}

		protected override async void OnNavigating(WebNavigatingEventArgs e)
	    {
		    base.OnNavigating(e);
		    if(UrlHelper.IsLoginWithTokenUrl(e.Url))
		    {
				// Cancelling keeps the token link out of the web view. IsNavigating is reset by
				// hand because this navigation will not proceed.
				e.Cancel = true;
			    IsNavigating = false;
				await _userService.LoginByUrl(e.Url);
			    NotifyDone();
				await CloseModalView(false); //because login page is displayed on Login/Register page
				await CloseModalView(true);
			}
	    }
	}
}
