/*
 * Configures a static web-view screen for the privacy policy: the constructor sets the localized
 * title, and the GetUrl override returns a constant address from DorvenexUrls that is identical
 * for every user.
 */
using DORVENEX.API.Interfaces;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Strings;

namespace DORVENEX.Common.ViewModels.MyAccount
{
    public class PrivacyPolicyPageViewModel:BaseStaticWebViewViewModel<object>
    {
        #region Construtor
        public PrivacyPolicyPageViewModel(INavigationService navigationService,
            IDialogService dialogService, IRestUrlsService restUrlsService) : base(navigationService, dialogService, restUrlsService)
        {
            Title = Resources.MyAccount_PrivacyPolicy;
        }
        #endregion

        #region Overrides
        protected override string GetUrl()
        {
            return DorvenexUrls.PrivacyPolicy;
        }
        #endregion
    }
}
