/*
 * Configures a static web-view screen titled with the MyAccount_AGB resource: GetUrl returns the
 * constant TermsAndConditions address from DorvenexUrls, so the page does not vary with the
 * logged-in user.
 */
using DORVENEX.API.Interfaces;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Strings;

namespace DORVENEX.Common.ViewModels.MyAccount
{
    public class TocPageViewModel:BaseStaticWebViewViewModel<object>
    {
        #region Construtor
        public TocPageViewModel(INavigationService navigationService,
            IDialogService dialogService, IRestUrlsService restUrlsService) : base(navigationService, dialogService, restUrlsService)
        {
            Title = Resources.MyAccount_AGB;
        }
        #endregion

        #region Overrides
        protected override string GetUrl()
        {
            return DorvenexUrls.TermsAndConditions;
        }
        #endregion
    }
}
