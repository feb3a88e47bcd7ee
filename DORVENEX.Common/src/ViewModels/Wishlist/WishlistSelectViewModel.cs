/*
 * Lists the user's wishlists so one can be picked, handing the choice to the OnSelect callback
 * carried in the parameter. Selecting and creating are commands limited to the Wishlist privilege.
 * Creating goes through the wishlist service, with SelectAction passed as its callback and its
 * toast turned off. UpdateWishLists runs on initialization, and again on appearing when the
 * previous navigation target was one of the login targets.
 */
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models;
using DORVENEX.Common.Strings;
using System.Windows.Input;
using DORVENEX.Common.Utils;
using System.Threading.Tasks;
using DORVENEX.Base.Enums;

namespace DORVENEX.Common.ViewModels.Wishlist
{
    /// <summary>
    /// View model for <see cref="Pages.Wishlist.WishlistSelectPage"/>.
    /// </summary>
    public class WishlistSelectViewModel : BaseWishlistListViewModel<WishlistSelectParam>
    {
        public WishlistSelectViewModel(
            INavigationService navigationService,
            IWishListService wishlistService,
            IDialogService dialogService)
            : base(
                  navigationService,
                  wishlistService,
                  dialogService)
        {
            this.Title = Resources.WishlistSelectTitle;
        }

        /// <summary>
        /// Starts as false, and nothing in this class changes it.
        /// </summary>
        public override bool IsInEdit { get; set; } = false;


        protected override ICommand CreateNewWishListCommand()
        {
            return CommandFactory.Instance.Create(CreateWishlistAction, executeOnPrivilege: PrivilegeType.Wishlist);
        }

        protected override ICommand CreateSelectCommand()
        {
            return CommandFactory.Instance.Create<Models.Wishlist>(SelectAction, executeOnPrivilege: PrivilegeType.Wishlist);
        }


        protected override void OnInitialize(WishlistSelectParam parameter)
        {
            base.OnInitialize(parameter);

            UpdateWishLists();
        }

        protected override void DoOnAppearing()
        {
            base.DoOnAppearing();

            if (NavigationHelper.PreviousTarget == Navigation.NavigationTarget.Login
                || NavigationHelper.PreviousTarget == Navigation.NavigationTarget.LoginHome)
            {
                this.UpdateWishLists();
            }
        }


        Task SelectAction(Models.Wishlist wishlistInfo)
        {
            // Runs the caller's OnSelect inside BusyAction, so the busy state covers the whole
            // callback.
            return this.BusyAction(() => this.Parameter.OnSelect(wishlistInfo));
        }

        Task CreateWishlistAction()
        {
            return this.WishlistService
                .CreateWishList(
                    this.SelectAction,
                    showToast: false);
        }
    }
}
