/*
 * Shows the user's wishlists and switches between browsing and edit mode. Tapping a wishlist opens
 * its detail page, or in edit mode shows an action sheet for renaming, removing or clearing it.
 * Create, rename, remove and clear go through the wishlist service. Each passes a callback that
 * reloads the lists through UpdateWishLists inside BusyAction. IsInEdit also drives the text of
 * the edit button.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DORVENEX.Base.Enums;
using DORVENEX.Base.Interfaces;
using DORVENEX.Common.Interfaces;
using DORVENEX.Common.Interfaces.Data;
using DORVENEX.Common.Interfaces.Services;
using DORVENEX.Common.Models;
using DORVENEX.Common.Navigation;
using DORVENEX.Common.Strings;
using DORVENEX.Common.Utils;
using DORVENEX.Common.ViewModels.Wishlist;
using System.Windows.Input;

namespace DORVENEX.Common.ViewModels.Tabs
{
	public class WishlistPageViewModel : BaseWishlistListViewModel<object>
	{
		protected override ICommand CreateNewWishListCommand()
		{
			return CommandFactory.Instance.Create(CreateNewWishList, executeOnPrivilege: PrivilegeType.Wishlist);
		}

		protected override ICommand CreateSelectCommand()
		{
			return CommandFactory.Instance.Create<Models.Wishlist>(wishlist => SelectAction(wishlist), executeOnPrivilege: PrivilegeType.Wishlist);
		}

		public WishlistPageViewModel(IDialogService dialogService, IPopupService popupService,
			INavigationService navigationService, IBasketService basketService,
			IErrorService errorService, IWishListService wishlistService)
			: base(navigationService, wishlistService, dialogService)
		{
			_popupService = popupService;
			_basketService = basketService;
			_errorService = errorService;

			// Toggles edit mode. The IsInEdit setter then updates the button text.
			EditCommand = CommandFactory.Instance.Create(() => IsInEdit = !IsInEdit, executeOnPrivilege: PrivilegeType.Wishlist);

			Title = Resources.WishlistPageTitle;
		}

		#region Public properties

		private readonly IPopupService _popupService;
		private readonly IBasketService _basketService;
		private readonly IErrorService _errorService;

		public ICommand EditCommand { get; private set; }

		public string EditButtonText => IsInEdit ? Resources.DoneButtonText : Resources.EditButtonText;

		public bool IsEditButtonVisible
		{
			get { return !IsEmpty && IsLoggedIn; }
		}

		private bool _isInEdit;

		/// <summary>
		/// EditButtonText is computed from this flag, so the setter raises its change notification
		/// as well.
		/// </summary>
		public override bool IsInEdit
		{
			get { return _isInEdit; }
			set
			{
				SetProperty(ref _isInEdit, value);
				OnPropertyChanged(nameof(EditButtonText));
			}
		}

		#endregion

		#region protected methods

		/// <summary>
		/// Reloads the wishlists every time the page appears.
		/// </summary>
		protected override void DoOnAppearing()
		{
			base.DoOnAppearing();
			UpdateWishLists();
		}

		/// <summary>
		/// Adds the edit button visibility to the base notifications, since it depends on IsEmpty
		/// and IsLoggedIn.
		/// </summary>
		protected override void RaisePropertiesChanged()
		{
			base.RaisePropertiesChanged();
			OnPropertyChanged(nameof(IsEditButtonVisible));
		}
		#endregion

		#region private helpers
		private Task CreateNewWishList()
		{
			return WishlistService.CreateWishList(async w =>
				  {
					// Update list of wishlists
					await BusyAction(async () =>
					{
						await UpdateWishLists();
					});
			}, true);
		}

		/// <summary>
		/// The same tap leads to the action sheet in edit mode and to the detail page otherwise.
		/// </summary>
		private Task SelectAction(Models.Wishlist wishlist)
		{
			if (IsInEdit)
			{
				return EditWishList(wishlist);
			}
			return GoToWishList(wishlist);
		}

		private async Task EditWishList(Models.Wishlist wishlist)
		{
			// display actionsheet
			var buttons = new List<string>
			{
				Resources.ButtonRenameText,
				Resources.Button_RemoveText,
			};
			// The remove-all option is added only for a non-empty wishlist. With zero products the
			// sheet has two buttons, so case 2 cannot be reached.
			if (wishlist.NumberOfProducts > 0)
			{
				buttons.Add(Resources.Button_RemoveAllText);
			}

			string answer = await DialogService.DisplayActionSheet(wishlist.Name, buttons.ToArray());
			if (!string.IsNullOrEmpty(answer))
			{
				// The cases match the insertion order of the buttons list, so reordering the
				// buttons requires reordering the cases.
				switch (buttons.IndexOf(answer))
				{
					case 0:
						// rename
						await RenameWishList(wishlist);
						break;
					case 1:
						// remove
						await RemoveWishList(wishlist);
						break;
					case 2:
						// remove all
						await RemoveAllFromWishList(wishlist);
						break;
				}
			}
		}

		private Task GoToWishList(Models.Wishlist wishlist)
		{
			return NavigationService.NavigateTo(NavigationTarget.WishlistDetail, wishlist);
		}

		/// <summary>
		/// Like rename and clear, the callback ignores its argument and reloads all lists under
		/// BusyAction.
		/// </summary>
		private Task RemoveWishList(Models.Wishlist wishlist)
		{
			return WishlistService.RemoveWishList(wishlist,
				w => BusyAction(UpdateWishLists));
		}

		private Task RemoveAllFromWishList(Models.Wishlist wishlist)
		{
			return WishlistService.Clear(wishlist, w => BusyAction(UpdateWishLists));
		}

		private Task RenameWishList(Models.Wishlist wishlist)
		{
			return WishlistService.RenameWishList(wishlist, w => BusyAction(UpdateWishLists));
		}
		#endregion
	}
}
