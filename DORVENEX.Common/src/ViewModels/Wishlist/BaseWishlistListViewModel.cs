/*
 * Shared base for wishlist-list screens. It keeps the current user's wishlists, derives IsEmpty
 * and IsLoaded from them, and picks the empty-state panel by login state. While attached, it
 * listens for the CurrentUserChangedMessageKey message; each user change re-raises IsLoggedIn,
 * reloads or clears the lists, and leaves edit mode on logout. Subclasses supply the select and
 * new-list commands and the storage for IsInEdit. RaisePropertiesChanged is the one place that
 * recomputes the flags and notifies bindings after the lists are replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models;
using DORVENEX.Common.Utils;
using DORVENEX.Common.ViewModels.Controls;
using System.Windows.Input;
using DORVENEX.Common.Strings;
using Xamarin.Forms;

namespace DORVENEX.Common.ViewModels.Wishlist
{
    public abstract class BaseWishlistListViewModel<T> : BaseViewModel<T>
    {
        #region private fields

        protected readonly IWishListService WishlistService;
        protected readonly IDialogService DialogService;
        /// <summary>
        /// Replaced as a whole on each load rather than changed in place, so bindings learn of new
        /// lists only through RaisePropertiesChanged.
        /// </summary>
        private IList<Models.Wishlist> _wishLists;
        private readonly NoDataViewModel _noDataEmptyModel;
        private readonly NoDataViewModel _noDataNotLoggedModel;

        #endregion
        #region abstract fields
        public abstract bool IsInEdit{get;set;}
        #endregion

        #region Constructor

        public BaseWishlistListViewModel(
            INavigationService navigationService,
            IWishListService wishlistService,
            IDialogService dialogService)
            : base(navigationService)
        {           
            WishlistService = wishlistService;
            DialogService = dialogService;

            IsEmpty = false;
            IsLoaded = false;

            _wishLists = new List<Models.Wishlist>();

            LogInCommand = CommandFactory.Instance.Create(() => { return LogInAction(); });
            // These abstract factories run inside the base constructor, before the subclass
            // constructor body, so overrides must not depend on state that body sets.
            SelectCommand = CreateSelectCommand();
            NewWishListCommand = CreateNewWishListCommand();

            // NewWishListCommand and LogInCommand are captured into the panels here, which is why
            // both are created before the panels.
            _noDataEmptyModel = new NoDataViewModel
            {
                Image = "whishlist_empty",
                Title = Resources.WishlistListEmptyTitle,
                Message = Resources.WishlistListEmptyMessage,
                ButtonText = Resources.WishlistListCreateButtonTitle,
                Command = NewWishListCommand
            };

            _noDataNotLoggedModel = new NoDataViewModel
            {
                Image = "whishlist_empty",
                Title = Resources.WishlistListEmptyNotLoggedInTitle,
                Message = Resources.WishlistListEmptyNotLoggedInMessage,
                ButtonText = Resources.WishlistListLoginButtonText,
                Command = LogInCommand
            };
        }

        #endregion

        #region Public Properties

        public ICommand LogInCommand { get; private set; }

        public ICommand SelectCommand { get; private set; }

        public ICommand NewWishListCommand { get; private set; }

        public IList<Models.Wishlist> WishLists => _wishLists;
        /// <summary>
        /// Logged-out users get the login panel; logged-in users with no lists get the create-list
        /// panel.
        /// </summary>
        public NoDataViewModel NoDataModel => !IsLoggedIn ? _noDataNotLoggedModel : _noDataEmptyModel;

        public bool IsEmpty { get; private set; }

        public bool IsLoaded { get; private set; }

        /// <summary>
        /// Queried on every read, so bindings see a login change only when IsLoggedIn is raised
        /// explicitly.
        /// </summary>
        public bool IsLoggedIn => WishlistService.IsLoggedIn();

        #endregion

        #region Protected methods

        protected override void AttachEvents()
        {
            base.AttachEvents();

            // DetachEvents unsubscribes with the same type arguments and key; they must match for
            // the handler to be removed.
            MessagingCenter.Subscribe<IUserService, bool>(this, "CurrentUserChangedMessageKey", OnCurrentUserChanged);
        }

        protected override void DetachEvents()
        {
            base.DetachEvents();

            MessagingCenter.Unsubscribe<IUserService, bool>(this, "CurrentUserChangedMessageKey");
        }

        protected virtual void RaisePropertiesChanged()
        {
            // IsLoaded is simply the inverse of IsEmpty: three lists give IsEmpty false and
            // IsLoaded true, and no lists give the reverse.
            IsEmpty = !WishLists.Any();
            IsLoaded = !IsEmpty;

            OnPropertyChanged(nameof(WishLists));
            OnPropertyChanged(nameof(IsLoggedIn));
            OnPropertyChanged(nameof(IsEmpty));
            OnPropertyChanged(nameof(IsLoaded));
            OnPropertyChanged(nameof(NoDataModel));
        }

        protected Task UpdateWishLists()
        {
            if (IsLoggedIn)
            {
                // When logged in, the fetch runs under BusyAction, and its callback swaps in the
                // received lists and then notifies.
                return BusyAction(() => WishlistService.GetWishLists(wishlists => Task.Run(()=>
                {
                    _wishLists = wishlists;
                    RaisePropertiesChanged();
                }), null));
            }

            // When logged out, the lists are cleared, so IsEmpty becomes true and NoDataModel
            // switches to the login panel.
            return Task.Run(() =>
            {
                _wishLists = new List<Models.Wishlist>();
                RaisePropertiesChanged();
            });
        }

        protected Task LogInAction()
        {
            return WishlistService.LogIn();
        }

        #endregion

        #region Private methods

       

        private void OnCurrentUserChanged(IUserService userService, bool isloggedIn)
        {
            // The isloggedIn argument goes unused; the login state is read from the wishlist
            // service instead.
            OnPropertyChanged(nameof(IsLoggedIn));
            // Not awaited, so the reload keeps running after the handler returns.
            UpdateWishLists();
            // The AND can only turn edit mode off: true & false gives false on logout, and it
            // never switches edit mode on.
            IsInEdit = IsInEdit & IsLoggedIn;
        }

        #endregion

        #region Abstract methgods
        protected abstract ICommand CreateSelectCommand();
        protected abstract ICommand CreateNewWishListCommand();
        #endregion
    }
}
