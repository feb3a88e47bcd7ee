/*
 * Loads a set of service URLs once the view model is initialized and derives the web view's
 * address from them. Inside BusyAction it fetches DorvenexUrls through the REST URLs service and
 * then calls SetUrl. SetUrl assigns Url from GetUrl on the main thread. GetUrl returns an empty
 * string unless a subclass overrides it.
 */
using DORVENEX.API.Interfaces;
using DORVENEX.API.Models;
using DORVENEX.Common.Interfaces.Services;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DORVENEX.Common.ViewModels
{
    public abstract class BaseStaticWebViewViewModel<TParam> : BaseWebViewViewModel<TParam>
    {
        private readonly IRestUrlsService _restUrlsService =null;  

        protected BaseStaticWebViewViewModel(INavigationService navigationService,
                                      IDialogService dialogService,
                                      IRestUrlsService restUrlsService) : base(navigationService, dialogService)
        {
            _restUrlsService = restUrlsService;
        }

        protected DorvenexUrls DorvenexUrls { get; private set; }

        protected virtual string GetUrl()
        {
            return string.Empty;
        }

        protected virtual Task SetUrl()
        {
            return Device.InvokeOnMainThreadAsync(() => { base.Url = GetUrl(); });
        }

        protected override void OnInitialize(TParam parameter)
        {
            base.OnInitialize(parameter);
            BusyAction(async () =>
            {
                // This must finish before SetUrl runs, so that an override of GetUrl can read
                // DorvenexUrls.
                DorvenexUrls = await _restUrlsService.Get();
                await SetUrl();
            });
        }
    }
}
