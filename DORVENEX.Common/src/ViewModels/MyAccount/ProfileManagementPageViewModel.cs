/*
 * Configures a static web-view screen for profile management whose address comes from the customer
 * record. The SetUrl override runs inside the user service's EnsureAuth wrapper, refreshes the
 * customer data, then uses the current user's ChangePasswordUrl as Url.
 */
using System;
using System.Threading.Tasks;
using DORVENEX.API.Interfaces;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Strings;

namespace DORVENEX.Common.ViewModels.MyAccount
{
    public class ProfileManagementPageViewModel : BaseStaticWebViewViewModel<object>
    {
        #region private fields
        private IUserService _userService;
        #endregion

        #region Construtor
        public ProfileManagementPageViewModel(INavigationService navigationService,
            IDialogService dialogService, IRestUrlsService restUrlsService, IUserService userService)
            : base(navigationService, dialogService, restUrlsService)
        {
            _userService = userService;
            Title = Resources.MyAccount_ProfilManage;
        }
        #endregion

        #region Overrides
        protected override Task SetUrl()
        {
            return _userService.EnsureAuth(async () =>
            {
                // The refresh is awaited first, so CurrentUser is read only after it has finished.
                await _userService.UpdateCustomerData();
                Url = _userService.CurrentUser.ChangePasswordUrl;
            });
        }
        #endregion
    }
}
