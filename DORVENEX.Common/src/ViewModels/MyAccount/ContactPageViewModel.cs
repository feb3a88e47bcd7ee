/*
 * Configures a static web-view screen for the contact page: the constructor sets the localized
 * title, and the GetUrl override returns a constant address from DorvenexUrls, so the page is the
 * same whoever is logged in.
 */
using DORVENEX.API.Interfaces;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Strings;

namespace DORVENEX.Common.ViewModels.MyAccount
{
    public class ContactPageViewModel:BaseStaticWebViewViewModel<object>
    {
        #region Construtor
        public ContactPageViewModel(INavigationService navigationService,
            IDialogService dialogService, IRestUrlsService restUrlsService) : base(navigationService, dialogService, restUrlsService)
        {
            Title = Resources.MyAccount_Contact;
        }
        #endregion

        #region Overrides
        protected override string GetUrl()
        {
            return DorvenexUrls.Contact;
        }
        #endregion
    }
}
