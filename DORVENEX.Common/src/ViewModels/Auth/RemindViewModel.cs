/*
 * Password reminder screen shown in a web view. Initialization fetches the REST URL set inside
 * BusyAction and loads its reminder address; if the set is null, Url becomes null.
 */
using DORVENEX.API.Interfaces;
using DORVENEX.Common.Interfaces.Auth;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Strings;

namespace DORVENEX.Common.ViewModels.Auth
{
    public class RemindViewModel : BaseWebViewViewModel<IAuthCall>
    {
	    private readonly IRestUrlsService _restUrlsProvider;

		public RemindViewModel(INavigationService navigationService,
			IDialogService dialogService,
			IRestUrlsService restUrlsProvider) : base(navigationService, dialogService)
	    {
		    _restUrlsProvider = restUrlsProvider;
			Title = Resources.Auth_RemindTitle;
	    }

		protected override async void OnInitialize(IAuthCall parameter)
			{
			base.OnInitialize(parameter);
			await BusyAction(async () =>
			{
				var restUrls = await _restUrlsProvider.Get();
				Url = restUrls?.RemindPassword;
			});
		}
	}
}
