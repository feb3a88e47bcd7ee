/*
 * Configures a static web-view screen for the imprint: the constructor sets the localized title,
 * and the GetUrl override returns a constant address from DorvenexUrls that is the same for every
 * user.
 */
using DORVENEX.API.Interfaces;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Strings;

namespace DORVENEX.Common.ViewModels.MyAccount
{
    public class ImprintPageViewModel:BaseStaticWebViewViewModel<object>
    {
        #region Construtor
        public ImprintPageViewModel(INavigationService navigationService,
            IDialogService dialogService, IRestUrlsService restUrlsService) : base(navigationService, dialogService, restUrlsService)
        {
            Title = Resources.MyAccount_Imprint;
        }
        #endregion

        #region Overrides
        protected override string GetUrl()
        {
            return DorvenexUrls.Imprint;
        }
        #endregion
    }
}
